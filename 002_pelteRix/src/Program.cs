/*
 * Reads the server address from the command line, opens a non-blocking UDP socket on a local port
 * chosen by the system, and hands both to Player, whose Run drives the game.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace pelteRix {

	static class Program
	{
		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		static void Main()
		{
			string[] args = Environment.GetCommandLineArgs ();
			IPAddress remoteAddress = null;
			// GetCommandLineArgs puts the program path at index 0, so two entries mean one address
			// was given; a single entry longer than 10 characters selects the loopback address.
			if (args.Length == 1 && args[0].Length > 10)
			{
				remoteAddress = IPAddress.Parse("127.0.0.1");
				Console.WriteLine("Aufruf aus Programm");
			}
			else if (args.Length == 2)
			{
				if (!IPAddress.TryParse(args[1], out remoteAddress))
				{
					Console.WriteLine ("Ungueltige IP-Adresse: '" +args[1] +"'\n");
					Environment.Exit (1);
				}
			}
			else
			{
				Console.WriteLine ("Aufruf: asteroid <IP-Adresse>\n");
				Environment.Exit (1);
			}

			EndPoint 		localEndPoint 	= new IPEndPoint (IPAddress.Any , 0);
			Socket			socket 			= new Socket (AddressFamily.InterNetwork, 
																SocketType.Dgram, 
																ProtocolType.Udp);
			socket.ReceiveBufferSize = 2048;	// note buffer size !

			socket.Blocking			= false;
			socket.Bind (localEndPoint);

			Player player = new Player (socket, remoteAddress);
			player.Run ();

			Console.ReadLine();

		}
	}
}

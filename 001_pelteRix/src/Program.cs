/*
 * Picks the server address from the command line, opens a non-blocking UDP socket on a free local
 * port, and hands both to Player.Run.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace pelteRix
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
			
			string[] arguments = Environment.GetCommandLineArgs();
			IPAddress ServerIP = null;

			// Index 0 is the program path, so one entry means there is no argument. A path longer
			// than ten characters selects the built-in address.
			if (arguments.Length == 1
				&& arguments[0].Length > 10)
			{
				ServerIP = IPAddress.Parse("192.168.178.26");
				Console.WriteLine("Aufruf aus Programm");
			}
			else if(arguments.Length == 2)
			{
				if (!IPAddress.TryParse(arguments[1], out ServerIP))
				{
					Console.WriteLine("Ungueltige IP-Adresse: '" +arguments[1]+ "'\n");
					Environment.Exit(1);
				}
			}
			else if(arguments.Length != 2)
			{
				Console.WriteLine("Aufruf: asteroid <IP-Adresse>\n");
				Environment.Exit(1);
			}

			// Port 0 lets the system choose the local port.
			EndPoint iep = new IPEndPoint(IPAddress.Any, 0);
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			socket.ReceiveBufferSize = 2048;
			socket.Blocking = false;
			socket.Bind(iep);

			Player player = new Player(socket, ServerIP);
			player.Run();
			Console.ReadLine();
        }
    }
}

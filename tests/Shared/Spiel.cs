// Test helper, compiled into both test projects: the test itself plays the game server on UDP
// 127.0.0.1:1979. It builds each frame's vector RAM from its own objects, sends it to the
// program and reads the key packets that come back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// The job tests bind port 1979 and the rule tests share CTargets' static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace pelteRix.Tests
{
	public class Spiel : IDisposable
	{
		public const int HYPERSPACE = 0x01, FIRE = 0x02, THRUST = 0x04, RIGHT = 0x08, LEFT = 0x10;

		public int SchiffX = 524, SchiffY = 524, Kurs = 17;
		public List<int[]> Felsen = new List<int[]>();		// x, y, dx, dy, skala (0 gross, 15 mittel, 14 klein)
		public List<int[]> Schuesse = new List<int[]>();	// x, y, dx, dy
		public int[] Untertasse;							// x, y, dx, dy, skala (15 gross, 14 klein)
		public bool Gueltig = true;							// erstes Wort ist der Sprung 0xE001
		public int Frame;
		public byte[] Paket;								// das letzte Tastenpaket
		public StringBuilder Ausgabe = new StringBuilder();

		Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
		EndPoint programm;
		Process prozess;

		public Spiel()
		{
			// The other test assembly may hold the port for a moment: wait for it.
			for (int i = 0; ; i++)
			{
				try
				{
					socket.Bind(new IPEndPoint(IPAddress.Loopback, 1979));
					break;
				}
				catch (SocketException) when (i < 600)
				{
					Thread.Sleep(100);
				}
			}
			socket.ReceiveTimeout = 10000;
		}

		/// <summary>
		/// Starts the built program, asteroid.dll beside the tests, with the given arguments.
		/// </summary>
		public Process Starten(params string[] args)
		{
			ProcessStartInfo info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
			info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "asteroid.dll"));
			foreach (string a in args)
				info.ArgumentList.Add(a);
			info.RedirectStandardOutput = true;
			prozess = Process.Start(info);
			prozess.OutputDataReceived += (s, e) => { lock (Ausgabe) Ausgabe.AppendLine(e.Data); };
			prozess.BeginOutputReadLine();
			return prozess;
		}

		public string Text
		{
			get { lock (Ausgabe) return Ausgabe.ToString(); }
		}

		/// <summary>
		/// Waits for the next key packet and returns it.
		/// </summary>
		public byte[] Empfangen()
		{
			byte[] puffer = new byte[64];
			EndPoint absender = new IPEndPoint(IPAddress.Any, 0);
			int n = socket.ReceiveFrom(puffer, ref absender);
			programm = absender;
			Paket = new byte[n];
			Array.Copy(puffer, Paket, n);
			return Paket;
		}

		/// <summary>
		/// Sends one frame and returns the keys that the program sends for it: those of the second
		/// packet after the frame is in its socket, since the program sends, then reads.
		/// </summary>
		public int Bild()
		{
			if (programm == null)
				Empfangen();
			socket.SendTo(Vektorram(), programm);
			while (socket.Available > 0)
				Empfangen();
			int ping = Paket[7];
			while (((Empfangen()[7] - ping) & 0xFF) < 2) { }

			Frame++;
			foreach (int[] o in Felsen) { o[0] += o[2]; o[1] += o[3]; }
			foreach (int[] o in Schuesse) { o[0] += o[2]; o[1] += o[3]; }
			if (Untertasse != null) { Untertasse[0] += Untertasse[2]; Untertasse[1] += Untertasse[3]; }
			return Paket[6];
		}

		/// <summary>
		/// Turns the ship as the keys say: right to the next heading, left to the one before.
		/// </summary>
		public void Drehen(int tasten)
		{
			if ((tasten & RIGHT) != 0) Kurs = Kurs % 64 + 1;
			else if ((tasten & LEFT) != 0) Kurs = (Kurs + 62) % 64 + 1;
		}

		/// <summary>
		/// Turns the test's ship as the keys say until the program fires; returns the first turn key
		/// and the heading that the frame showed when it fired.
		/// </summary>
		public int[] DrehenBisFeuer()
		{
			int ersteDrehung = 0;
			for (int i = 0; i < 150; i++)
			{
				int tasten = Bild();
				if (ersteDrehung == 0)
					ersteDrehung = tasten & (LEFT | RIGHT);
				if ((tasten & FIRE) != 0)
					return new[] { ersteDrehung, Kurs };
				Drehen(tasten);
			}
			return new[] { ersteDrehung, 0 };
		}

		public byte[] Vektorram()
		{
			List<int> w = new List<int>();
			w.Add(Gueltig ? 0xE001 : 0x0001);
			foreach (int[] f in Felsen)
			{
				Position(w, f[0], f[1], f[4]);
				w.Add(0xC8F3);
			}
			if (Untertasse != null)
			{
				Position(w, Untertasse[0], Untertasse[1], Untertasse[4]);
				w.Add(0xC929);
			}
			foreach (int[] s in Schuesse)
			{
				Position(w, s[0], s[1], 0);
				w.Add(0x0000);
				w.Add(0xF000);
			}
			// The ship: two vectors whose difference is the nose of its heading.
			double winkel = (Kurs - 1) * Math.PI / 32;
			CDrehung nase = CDrehung.getDrehung((int)(1536 * Math.Sin(winkel)), (int)(1536 * Math.Cos(winkel)));
			Position(w, SchiffX, SchiffY, 0);
			Vektor(w, nase.dx / 2 + 1, nase.dy / 2 + 1);
			Vektor(w, 1 - nase.dx / 2, 1 - nase.dy / 2);
			w.Add(0xB000);

			byte[] bild = new byte[1026];
			for (int i = 0; i < w.Count; i++)
			{
				bild[2 * i] = (byte)w[i];
				bild[2 * i + 1] = (byte)(w[i] >> 8);
			}
			bild[1024] = (byte)Frame;
			bild[1025] = Paket == null ? (byte)0 : Paket[7];
			return bild;
		}

		static void Position(List<int> w, int x, int y, int skala)
		{
			w.Add(0xA000 | y);
			w.Add(skala << 12 | x);
		}

		static void Vektor(List<int> w, int vx, int vy)
		{
			w.Add(0x6000 | (vy < 0 ? 0x400 : 0) | Math.Abs(vy));
			w.Add(0xC000 | (vx < 0 ? 0x400 : 0) | Math.Abs(vx));
		}

		public void Dispose()
		{
			if (prozess != null && !prozess.HasExited)
			{
				prozess.Kill(true);
				prozess.WaitForExit();
			}
			socket.Close();
		}
	}
}

// Stand-in for the game server: not the arcade game and its emulator, only a plain replacement
// so that the two bots can be started here. It listens on UDP 127.0.0.1:1979, takes the 8-byte
// key packets ("ctmame", keys, ping) and, 60 times a second, sends the last sender a 1026-byte
// frame: the vector RAM (512 little-endian words), the frame number and the last ping. The
// scene file given as argument sets the start; see scenes/ and the README.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// Ein bewegtes Objekt: Felsen, Untertasse oder Schuss.
	/// </summary>
	class Objekt
	{
		public double x, y, dx, dy;
		public int skala;		// Felsen: 0 gross, 15 mittel, 14 klein; Untertasse: 15 gross, 14 klein
		public int form;		// Felsen: Form 1-4
		public int intervall;	// Untertasse: Frames zwischen ihren Schuessen
		public int leben;		// Schuss: Frames, die er noch fliegt
		public bool vomSchiff;

		public void Bewegen()
		{
			x = Umbruch(x + dx, 0, 1024);
			y = Umbruch(y + dy, 128, 768);
		}

		/// <summary>
		/// Abstand ueber die Raender hinweg: x laeuft 0-1023, y 128-895.
		/// </summary>
		public double Abstand(double px, double py)
		{
			double ax = Math.Abs(px - x), ay = Math.Abs(py - y);
			if (ax > 512) ax = 1024 - ax;
			if (ay > 384) ay = 768 - ay;
			return Math.Sqrt(ax * ax + ay * ay);
		}

		public static double Umbruch(double wert, double min, double breite)
		{
			wert = (wert - min) % breite;
			if (wert < 0) wert += breite;
			return wert + min;
		}
	}

	static class Program
	{
		const int KEY_HYPERSPACE = 0x01, KEY_FIRE = 0x02, KEY_THRUST = 0x04, KEY_RIGHT = 0x08, KEY_LEFT = 0x10;
		const int SCHIFFRADIUS = 10, SCHUSSLEBEN = 60, PAUSE = 60;

		// Nasen-x der 64 Kurse wie in CDrehung; Nasen-y ist derselbe Wert 16 Kurse weiter.
		static readonly int[] Nase = {
			0, 152, 296, 440, 584, 720, 856, 976, 1088, 1192, 1280, 1360, 1416, 1472, 1504, 1528,
			1536, 1528, 1504, 1472, 1416, 1360, 1280, 1192, 1088, 976, 856, 720, 584, 440, 296, 152,
			0, -152, -296, -440, -584, -720, -856, -976, -1088, -1192, -1280, -1360, -1416, -1472, -1504, -1528,
			-1536, -1528, -1504, -1472, -1416, -1360, -1280, -1192, -1088, -976, -856, -720, -584, -440, -296, -152 };
		static readonly ushort[] Formen = { 0xC8F3, 0xC8FF, 0xC90D, 0xC91A };

		static List<Objekt> Felsen = new List<Objekt>();
		static List<Objekt> Schuesse = new List<Objekt>();
		static Objekt Untertasse;
		static double startX, startY, schiffX, schiffY, schiffDx, schiffDy;
		static int startKurs, kurs, weg, frame;
		static bool feuerVorher;
		static int[] tastenGesehen = new int[5];
		static int felsenGetroffen, untertasseGetroffen, hyperspruenge, schiffeVerloren;

		static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.WriteLine("Aufruf: GameServer <Szenendatei>");
				return 1;
			}
			int frames = SzeneLaden(args[0]);

			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			socket.Bind(new IPEndPoint(IPAddress.Loopback, 1979));
			Console.WriteLine("Game-Server-Stand-in auf 127.0.0.1:1979, {0} Frames", frames);

			byte[] puffer = new byte[2048];
			EndPoint absender = null;
			int tasten = 0x40, ping = 0;
			Stopwatch uhr = new Stopwatch();
			double naechsterFrame = 0;

			while (frame < frames)
			{
				while (socket.Available > 0)
				{
					EndPoint ep = new IPEndPoint(IPAddress.Any, 0);
					int n = socket.ReceiveFrom(puffer, ref ep);
					if (n == 8 && System.Text.Encoding.ASCII.GetString(puffer, 0, 6) == "ctmame")
					{
						tasten = puffer[6];
						ping = puffer[7];
						absender = ep;
					}
				}
				if (absender == null || (uhr.IsRunning && uhr.Elapsed.TotalMilliseconds < naechsterFrame))
				{
					Thread.Sleep(1);
					continue;
				}
				uhr.Start();
				naechsterFrame += 1000.0 / 60;

				Schritt(tasten);
				socket.SendTo(Bild(ping), absender);
				frame++;
				if (frame % 300 == 0)
					Console.WriteLine("Frame {0}: Felsen {1}, Schuesse {2}, Schiff {3}, Tasten 0x{4:X2}",
						frame, Felsen.Count, Schuesse.Count, weg == 0 ? "da" : "weg", tasten);
			}

			Console.WriteLine("Frames: {0}", frame);
			Console.WriteLine("Tasten: Hyperspace {0}, Feuer {1}, Schub {2}, Rechts {3}, Links {4}",
				tastenGesehen[0], tastenGesehen[1], tastenGesehen[2], tastenGesehen[3], tastenGesehen[4]);
			Console.WriteLine("Felsen getroffen: {0}, Untertasse getroffen: {1}, Hyperspruenge: {2}, Schiffe verloren: {3}, Felsen uebrig: {4}",
				felsenGetroffen, untertasseGetroffen, hyperspruenge, schiffeVerloren, Felsen.Count);
			return 0;
		}

		/// <summary>
		/// Liest die Szene: "ship x y kurs", "rock x y dx dy large|medium|small form",
		/// "saucer x y dx dy large|small intervall", "frames n"; # beginnt einen Kommentar.
		/// </summary>
		static int SzeneLaden(string datei)
		{
			int frames = 3600;
			foreach (string zeile in File.ReadAllLines(datei))
			{
				string[] t = zeile.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (t.Length == 0 || t[0].StartsWith("#"))
					continue;
				switch (t[0])
				{
					case "ship":
						schiffX = startX = double.Parse(t[1]);
						schiffY = startY = double.Parse(t[2]);
						kurs = startKurs = int.Parse(t[3]);
						break;
					case "rock":
						Felsen.Add(new Objekt { x = double.Parse(t[1]), y = double.Parse(t[2]), dx = double.Parse(t[3]), dy = double.Parse(t[4]),
							skala = t[5] == "large" ? 0 : t[5] == "medium" ? 15 : 14, form = int.Parse(t[6]) });
						break;
					case "saucer":
						Untertasse = new Objekt { x = double.Parse(t[1]), y = double.Parse(t[2]), dx = double.Parse(t[3]), dy = double.Parse(t[4]),
							skala = t[5] == "large" ? 15 : 14, intervall = int.Parse(t[6]) };
						break;
					case "frames":
						frames = int.Parse(t[1]);
						break;
				}
			}
			return frames;
		}

		static double NaseX { get { return Nase[kurs - 1] / 1536.0; } }
		static double NaseY { get { return Nase[(kurs + 15) % 64] / 1536.0; } }

		/// <summary>
		/// Ein Frame: Tasten anwenden, alles bewegen, Treffer auswerten.
		/// </summary>
		static void Schritt(int tasten)
		{
			for (int i = 0; i < 5; i++)
				if ((tasten & (1 << i)) != 0) tastenGesehen[i]++;
			bool feuer = (tasten & KEY_FIRE) != 0;

			if (weg == 0)
			{
				if ((tasten & KEY_RIGHT) != 0) kurs = kurs % 64 + 1;
				else if ((tasten & KEY_LEFT) != 0) kurs = (kurs + 62) % 64 + 1;
				if ((tasten & KEY_THRUST) != 0)
				{
					schiffDx += NaseX * 0.1;
					schiffDy += NaseY * 0.1;
				}
				if ((tasten & KEY_HYPERSPACE) != 0)
				{
					// Der Hyperspace setzt das Schiff nach einer Pause an eine andere Stelle.
					hyperspruenge++;
					weg = PAUSE / 2;
					schiffX = Objekt.Umbruch(schiffX + 397, 0, 1024);
					schiffY = Objekt.Umbruch(schiffY + 271, 128, 768);
				}
				else if (feuer && !feuerVorher && Schuesse.FindAll(s => s.vomSchiff).Count < 4)
				{
					Schuesse.Add(new Objekt { x = schiffX + NaseX * 12, y = schiffY + NaseY * 12, dx = NaseX * 8, dy = NaseY * 8,
						leben = SCHUSSLEBEN, vomSchiff = true });
				}
				schiffX = Objekt.Umbruch(schiffX + schiffDx, 0, 1024);
				schiffY = Objekt.Umbruch(schiffY + schiffDy, 128, 768);
			}
			else
				weg--;
			feuerVorher = feuer;

			foreach (Objekt f in Felsen) f.Bewegen();
			if (Untertasse != null)
			{
				Untertasse.Bewegen();
				if (weg == 0 && Untertasse.intervall > 0 && (frame + 1) % Untertasse.intervall == 0)
				{
					double rx = Objekt.Umbruch(schiffX - Untertasse.x + 512, 0, 1024) - 512;
					double ry = Objekt.Umbruch(schiffY - Untertasse.y + 384, 0, 768) - 384;
					double d = Math.Sqrt(rx * rx + ry * ry);
					if (d > 0)
						Schuesse.Add(new Objekt { x = Untertasse.x, y = Untertasse.y, dx = rx / d * 6, dy = ry / d * 6, leben = SCHUSSLEBEN });
				}
			}
			foreach (Objekt s in Schuesse)
			{
				s.Bewegen();
				s.leben--;
			}
			Schuesse.RemoveAll(s => s.leben <= 0);

			// Schuesse des Schiffs treffen Felsen und Untertasse.
			foreach (Objekt s in Schuesse.FindAll(s => s.vomSchiff))
			{
				Objekt f = Felsen.Find(k => k.Abstand(s.x, s.y) < Radius(k));
				if (f != null)
				{
					Schuesse.Remove(s);
					Felsen.Remove(f);
					felsenGetroffen++;
					if (f.skala != 14)
					{
						// Ein grosser Felsen zerfaellt in zwei mittlere, ein mittlerer in zwei kleine.
						int kleiner = f.skala == 0 ? 15 : 14;
						Felsen.Add(new Objekt { x = f.x, y = f.y, dx = f.dx + 1, dy = f.dy - 1, skala = kleiner, form = f.form });
						Felsen.Add(new Objekt { x = f.x, y = f.y, dx = f.dx - 1, dy = f.dy + 1, skala = kleiner, form = f.form % 4 + 1 });
					}
				}
				else if (Untertasse != null && Untertasse.Abstand(s.x, s.y) < (Untertasse.skala == 15 ? 25 : 10))
				{
					Schuesse.Remove(s);
					Untertasse = null;
					untertasseGetroffen++;
				}
			}

			// Felsen und Schuesse der Untertasse zerstoeren das Schiff; es kommt nach einer Pause am Start wieder.
			if (weg == 0)
			{
				Objekt treffer = Felsen.Find(f => f.Abstand(schiffX, schiffY) < Radius(f) + SCHIFFRADIUS);
				if (treffer == null)
					treffer = Schuesse.Find(s => !s.vomSchiff && s.Abstand(schiffX, schiffY) < SCHIFFRADIUS);
				if (treffer != null)
				{
					Schuesse.Remove(treffer);
					schiffeVerloren++;
					weg = PAUSE;
					schiffX = startX;
					schiffY = startY;
					schiffDx = schiffDy = 0;
					kurs = startKurs;
				}
			}
		}

		static int Radius(Objekt felsen)
		{
			return felsen.skala == 0 ? 40 : felsen.skala == 15 ? 20 : 8;
		}

		/// <summary>
		/// Der Vektor-RAM des Frames, dazu Framenummer und Ping.
		/// </summary>
		static byte[] Bild(int ping)
		{
			List<int> w = new List<int>();
			w.Add(0xE001);
			foreach (Objekt f in Felsen)
			{
				Position(w, f.x, f.y, f.skala);
				w.Add(Formen[f.form - 1]);
			}
			if (Untertasse != null)
			{
				Position(w, Untertasse.x, Untertasse.y, Untertasse.skala);
				w.Add(0xC929);
			}
			foreach (Objekt s in Schuesse)
			{
				Position(w, s.x, s.y, 0);
				w.Add(0x0000);
				w.Add(0xF000);
			}
			if (weg == 0)
			{
				// Zwei Vektoren, deren Differenz die Nase des Kurses ergibt.
				int nx = Nase[kurs - 1], ny = Nase[(kurs + 15) % 64];
				Position(w, schiffX, schiffY, 0);
				Vektor(w, nx / 2 + 1, ny / 2 + 1);
				Vektor(w, 1 - nx / 2, 1 - ny / 2);
			}
			w.Add(0xB000);

			byte[] bild = new byte[1026];
			for (int i = 0; i < 512 && i < w.Count; i++)
			{
				bild[2 * i] = (byte)w[i];
				bild[2 * i + 1] = (byte)(w[i] >> 8);
			}
			bild[1024] = (byte)frame;
			bild[1025] = (byte)ping;
			return bild;
		}

		static void Position(List<int> w, double x, double y, int skala)
		{
			w.Add(0xA000 | ((int)y & 1023));
			w.Add(skala << 12 | ((int)x & 1023));
		}

		static void Vektor(List<int> w, int vx, int vy)
		{
			w.Add(0x6000 | (vy < 0 ? 0x400 : 0) | Math.Abs(vy));
			w.Add(0xC000 | (vx < 0 ? 0x400 : 0) | Math.Abs(vx));
		}
	}
}

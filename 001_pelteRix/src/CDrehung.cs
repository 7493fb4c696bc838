/*
 * Maps directions to a fixed set of 64 headings and carries the aiming result for one rock.
 * CDrehung builds all headings lazily from the pair table on first use. Each is stored in one
 * static Hashtable under three keys: its number 1..64, its negated whole-degree angle and its "dx
 * dy" text. The getDrehung overloads look a heading up by angle, by vector or by two points, and
 * subtraction gives the signed number of steps between two headings.
 */
using System;
using System.Collections;
using System.Net.Sockets;

namespace pelteRix
{
	public class CAsteroidTarget
	{
		public CDrehung Drehung;
		public CPunkt P1 = null;
		public CPunkt P4 = null;
		public CPunkt P5 = null;

		public int frame_P1;
		public int distance_P1;
		public int frame_P4;
		public int distance_P4;
		public int frame_P5;
		public int distance_P5;

		/// <summary>
		/// 1000 stands for no heading, the same value the subtraction returns for a null operand.
		/// </summary>
		public int abs_delta_drehung = 1000;
	}

	public class CDrehung
	{
		private static Hashtable DrehungenHash = new Hashtable();
		private static double Bogenmass = 180 / Math.PI;
		private static bool is_initialized = false;

		public static int Left_Margin = -32 + 1;
		public static int Right_Margin = 32;

		private static int[,] cls_DrehPaare = new int[2,64] 
			{
				{       0,     152,    296,    440,    584,    720,    856,    976,   1088,  1192,  1280,  1360,  1416,  1472,  1504,  1528,  1536,  1528,  1504,  1472,  1416,  1360,  1280,  1192,  1088,   976,   856,   720,   584,   440,   296,     152,      0,   -152,   -296,   -440,   -584,   -720,   -856,   -976,  -1088,  -1192,  -1280,  -1360,  -1416,  -1472,  -1504,  -1528,  -1536,  -1528,  -1504,  -1472,  -1416,  -1360,  -1280,  -1192,  -1088,   -976,   -856,   -720,   -584,  -440,  -296,   -152 },
				{   1536,   1528,  1504,  1472,  1416,  1360,  1280,  1192,  1088,   976,   856,   720,   584,   440,   296,     152,       0,   -152,   -296,   -440,   -584,   -720,   -856,   -976,  -1088, -1192, -1280, -1360, -1416, -1472, -1504, -1528, -1536, -1528, -1504, -1472, -1416, -1360, -1280, -1192, -1088,  -976,  -856,  -720,  -584,  -440,  -296,   -152, 0, 152,   296,   440,    584,    720,    856,    976,   1088 ,  1192,   1280,   1360,  1416,  1472,  1504,  1528 }
			};

		public int dx = 0;
		public int dy = 0;
		public int Nummer = 0;
		public double m = 0;
		public double Winkel = 0;
		public CGerade Drehlinie;
		public CPunkt Peilpunkt;

		public CDrehung(int x, int y)
		{
			if (!is_initialized)
				init();
			
			dx = x;
			dy = y;

			// A zero component is replaced by 0.0001 so there is no division by zero; for example,
			// dx = 0 and dy = 100 give m = 1,000,000.
			if (dx == 0)
				m = dy / 0.0001;
			else if (dy == 0)
				m = 0.0001 / dx;
			else
				m = dy / (double) dx;

			Winkel = berechneWinkel(dx,dy);
			return;
		}

		public static double berechneWinkel(CPunkt start, CPunkt ziel)
		{
			int Delta_x = ziel.x - start.x;
			int Delta_y = ziel.y - start.y;
			return berechneWinkel(Delta_x, Delta_y);
		}

		public static double berechneWinkel(int delta_x, int delta_y)
		{
			double Winkel;

			// Turns the Atan2 angle, counterclockwise from +x, into degrees clockwise from +y in
			// [0, 360). So (0,1) gives 0, (1,0) gives 90, (0,-1) gives 180 and (-1,0) gives 270.
			Winkel = (Math.Atan2(delta_y,delta_x)) * Bogenmass;
			if (Winkel <= 90)
				Winkel = 90 - Winkel;
			else
				Winkel = 450 - Winkel;

			return Winkel;
		}

		
		public static void init()
		{
			// Set before the loop because the constructor calls init while this flag is false, so
			// the nested constructor calls would otherwise recurse.
			is_initialized = true;
			for(int i = 0; i < 64; i++)
			{
				CDrehung drehungTemp = new CDrehung(cls_DrehPaare[0,i],cls_DrehPaare[1,i]);

				drehungTemp.Nummer = i+1;
				drehungTemp.Peilpunkt = new CPunkt(drehungTemp.dx, drehungTemp.dy);
				drehungTemp.Drehlinie = new CGerade(new CPunkt(0,0), drehungTemp.Peilpunkt);

				// Use the Add method to add elements to the hash table.
				DrehungenHash.Add(drehungTemp.Nummer,drehungTemp);
				// Angles are negated so their keys 0..-359 never clash with the numbers 1..64.
				// Hashtable.Add throws on a duplicate key, so two headings with the same
				// whole-degree angle or the same pair would stop init.
				DrehungenHash.Add((int)(-drehungTemp.Winkel),drehungTemp);
				DrehungenHash.Add(drehungTemp.ToString(),drehungTemp);
			}
		}

		public static CDrehung getDrehung(double winkel)
		{
			return getDrehung((int) winkel);
		}

		public static CDrehung getDrehung(int winkel)
		{
			if (!is_initialized)
				init();

			CDrehung erg = null;
			int i;

			// Tries winkel, then steps of +1 and -1 out to ±9 degrees, wrapping into 0..359, and
			// returns null if no heading lies that close. For example, 358 with i = 3 checks 1 and
			// 355.
			for(i = 0; (erg == null) && (i < 10); i++)
			{
				int w = winkel + i;
				if(w > 359)
					w -= 360;
				if(DrehungenHash.ContainsKey(-w))
				{
					erg = DrehungenHash[-w] as CDrehung;
					break;
				}

				w = winkel - i;
				if(w < 0)
					w += 360;
				if(DrehungenHash.ContainsKey(-w))
				{
					erg = DrehungenHash[-w] as CDrehung;
					break;
				}
			}
			return erg;
		}

		public static CDrehung getDrehung(int x, int y)
		{
			if (!is_initialized)
				init();

			string key = x.ToString() + " " + y.ToString();

			// Ask whether the hash table contains a particular key.
			if (DrehungenHash.ContainsKey(key))
			{
				return DrehungenHash[key] as CDrehung;
			}
			else
			{
				int winkel = (int) berechneWinkel(x,y);
				return getDrehung(winkel);
			}
		}

		public static CDrehung getDrehung(CPunkt punkt1, CPunkt punkt2)
		{
			if (!is_initialized)
				init();

			{
				int x = punkt2.x - punkt1.x;
				int y = punkt2.y - punkt1.y;
				return getDrehung(x, y);
			}
		}

		public static int operator - (CDrehung drehung1, CDrehung drehung2)
		{
			int delta;

			if (drehung1 == null || drehung2 == null)
				return 1000;

			// Wrapped into -31..32 around the circle of 64: 2 - 63 = -61 becomes 3, and 63 - 2 =
			// 61 becomes -3.
			delta = drehung1.Nummer  - drehung2.Nummer;

			if (delta < Left_Margin)
				delta += 64;
			else if (delta > Right_Margin)
				delta -= 64;

			return delta;
		}

		public override string ToString ()
		{
			return String.Format("{0} {1}", dx, dy);
		}
	}
}

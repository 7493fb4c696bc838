/*
 * Builds a static table of 64 ship turning directions from cls_DrehPaare, each with a slope, an
 * angle, a sight point and a line from the origin. It finds an entry by its number, by an angle or
 * by a vector. All entries share one Hashtable under three kinds of key, and each lookup first
 * runs init if needed.
 */
using System;
using System.Collections;

namespace pelteRix
{
	public class CDrehung
	{
		// X und Y koordiniert bezogen auf das Schiffszentrum
		public int dx;
		public int dy;

		public int Nummer;

		public double m = 0;
		public double Winkel = 0;
		public CDrehung(int x, int y)
		{
			// The constructor also triggers init, so the first CDrehung built anywhere fills the
			// table.
			if(!is_initialized) init();

			dx = x; dy = y;

			// When dx is 0 the slope becomes dy / 0.0001, a large value, so there is no division
			// by zero; when dy is 0 it becomes 0.0001 / dx.
			if(dx == 0) 
				m = dy / 0.0001;
			else if(dy == 0) 
				m = 0.0001 / dx;
			else
				m = dy / (double)dx;

			this.Winkel = berechneWinkel(dx,dy);

		}

		public static double berechneWinkel(CPunkt start, CPunkt ziel)
		{
			int dx1 = ziel.x - start.x;
			int dy1 = ziel.y - start.y;
			return berechneWinkel(dx1, dy1);
		}

		public static double berechneWinkel(int delta_x, int delta_y)
		{
			double winkel = 0;
			double rad = Math.Atan2(delta_y, delta_x); // im Bogenmass
			winkel = rad * Bogenmass; // im normalen Winkel
			// Turns the Atan2 result into 0 along +y, 90 along +x, 180 along -y and 270 along -x,
			// always in [0, 360); e.g. (1,0) gives Atan2 0 degrees, so 90 - 0 = 90.
			if(winkel <= 90)
				winkel = 90 - winkel;
			else
				winkel = 450 - winkel;
			
			return winkel;
		}

		public CPunkt Peilpunkt;	// Endpunkt der Peillinie relativ zur Mitte
		public CGerade Drehlinie;	// Peillinie

		private static Hashtable DrehungenHash = new Hashtable();
		private static double Bogenmass = 360 / (2 * Math.PI);
		private static bool is_initialized = false;
		public static int Left_Margin = -31; // Abweichung nach links
		public static int Right_Margin = 32; // Abweichung nach rechts

		public static void init()
		{
			// The flag is set before the loop because each constructor called in the loop checks
			// it and would otherwise re-enter init.
			is_initialized = true;

			for (int i = 0; i < 64; i++)
			{
				CDrehung dr = new CDrehung(cls_DrehPaare[0,i], cls_DrehPaare[1, i]);
				dr.Nummer = i + 1;
				dr.Peilpunkt = new CPunkt(dr.dx, dr.dy);
				dr.Drehlinie = new CGerade(new CPunkt(0,0), dr.Peilpunkt);
				// Hashtable.Add throws on a duplicate key, so the numbers 1..64, the negated
				// truncated angles and the "dx dy" strings must all be distinct; angles are
				// negated to keep them apart from the positive numbers.
				DrehungenHash.Add(dr.Nummer, dr);
				DrehungenHash.Add(-(int)dr.Winkel, dr);
				DrehungenHash.Add(dr.ToString(), dr);
			}
		}

		public static CDrehung getDrehung(double winkel)
		{
			return getDrehung((int)winkel);
		}

		public static CDrehung getDrehung(int winkel)
		{
			if (!is_initialized)
				init();
			CDrehung dr = null;
			int counter = 0;
			// Searches outward, checking winkel+counter and then winkel-counter for counter 0 to
			// 9, and returns null if no stored angle lies within that span; e.g. 5 checks 5, then
			// 6 and 4, then 7 and 3.
			while(dr == null && counter < 10)
			{
				int w1 = winkel + counter;
				if(w1 > 359) w1 -= 360;
				if(DrehungenHash.ContainsKey(-w1))
				{
					dr = (DrehungenHash[-w1] as CDrehung);
					break;
				}
				else
				{
					w1 = winkel - counter;
					if(w1 < 0) 
						w1 += 360;
					else
						if(DrehungenHash.ContainsKey(-w1))
					{
						dr = (DrehungenHash[-w1] as CDrehung);
						break;
					}
				}
				counter++;
			}
			return dr;
		}
		

		public static CDrehung getDrehung(int x, int y)
		{
			if (!is_initialized)
				init();
			// A vector that is exactly in the table matches its "dx dy" key; any other vector
			// falls back to the nearest-angle search.
			string s = x.ToString() + " " + y.ToString();
			if(DrehungenHash.ContainsKey(s))
			{
				return 	(DrehungenHash[s]as CDrehung);
			}
			else
			{
				int winkel = (int)berechneWinkel(x, y);
				return getDrehung(winkel);
			}
		}

		/// <summary>
		/// Rueckgabe der Drehung um von punkt1 nach punkt2 zu zeigen
		/// </summary>
		public static CDrehung getDrehung(CPunkt punkt1, CPunkt punkt2)
		{
			if (!is_initialized)
				init();
			int x = punkt2.x - punkt1.x;
			int y = punkt2.y - punkt1.y;
			return getDrehung(x, y);
		}

		public static int operator -(CDrehung drehung1, CDrehung drehung2)
		{
			// delta_winkel = drehung1 - drehung2
			int delta_winkel = drehung1.Nummer - drehung2.Nummer;
			
			// Gives the turn difference in steps, wrapped into -31..32; e.g. Nummer 2 minus 63 is
			// -61, and adding 64 gives 3.
			if(delta_winkel < Left_Margin) delta_winkel += 64;
			else if(delta_winkel > Right_Margin) delta_winkel -= 64;
			
			return delta_winkel;
		}

		public override string ToString()
		{
			return string.Format("{0} {1}", dx.ToString(), dy.ToString());
		}

		private static int[,] cls_DrehPaare = new int[2, 64]
			{
				// x
				{0, 	152,	296, 440, 584, 720, 856, 976, 1088, 1192, 1280, 1360, 1416, 1472, 1504, 1528, 1536, 1528, 1504, 1472, 1416, 1360, 1280, 1192, 1088, 976, 856, 720, 584, 440, 296, 152, 0,   -152,  -296, -440, -584, -720, -856, -976, -1088, -1192, -1280, -1360, -1416, -1472, -1504, -1528, 
					-1536, -1528, -1504, -1472, -1416, -1360, -1280, -1192, -1088, -976, -856, -720, -584, -440, -296, -152},
				// y
				{1536,	1528,	1504, 1472, 1416, 1360, 1280, 1192, 1088, 976, 856, 720, 584, 440, 296, 152, 0,   -152,  -296, -440, -584, -720, -856, -976, -1088, -1192, -1280, -1360, -1416, -1472, -1504, -1528, 
						-1536,	-1528, -1504, -1472, -1416, -1360, -1280, -1192, -1088, -976, -856, -720, -584, -440, -296, -152,	0, 152,	296, 440, 584, 720, 856, 976, 1088, 1192, 1280, 1360, 1416, 1472, 1504, 1528 }
				};
	}
}

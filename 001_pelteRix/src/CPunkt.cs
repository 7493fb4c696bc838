using System;
using System.Collections;

namespace pelteRix
{
	/// <summary>
	/// Basisklasse der Punkteverarbeitung und Geradenberechnung des Asteroidspiels.
	/// </summary>
	public class CPunkt
	{
		/// <summary>
		/// Each coordinate is kept both as int and double; every setter updates both, with the int
		/// truncated toward zero.
		/// </summary>
		private int x_int;
		private int y_int;

		private double x_dbl;
		private double y_dbl;

		/// <summary>
		/// Standardkonstruktor der Klasse CPunkt.
		/// </summary>
		public CPunkt()
		{
			x_int = y_int = 0;
			x_dbl = y_dbl = 0;
		}
		/// <summary>
		/// Konstruktor der Klasse CPunkt mit Ganzzahlwerte x, y.
		/// </summary>
		/// <param name="x">X-Koordinate des Punktes.</param>
		/// <param name="y">Y-Koordinate des Punktes.</param>
		public CPunkt(int x, int y)
		{
			x_int = x;
			y_int = y;
			
			x_dbl = x;
			y_dbl = y;
		}
		/// <summary>
		/// Konstruktor der Klasse CPunkt mit Dezimalzahlwerte x, y.
		/// </summary>
		/// <param name="x">X-Koordinate des Punktes.</param>
		/// <param name="y">Y-Koordinate des Punktes.</param>
		public CPunkt(double x, double y)
		{
			x_int = (int)x;
			y_int = (int)y;
			
			x_dbl = x;
			y_dbl = y;
		}

		/// <summary>
		/// Ermittelt den Korrekturversatz zwischen 'this' und 'referenzPunkt' auf dem umlaufenden Spielfeld (1024 x 768).
		/// </summary>
		/// <param name="referenzPunkt">Punkt, zu dem der Versatz ermittelt wird.</param>
		/// <returns>CPunkt - Korrekturversatz in x und y</returns>
		public CPunkt KorrektXY(ref CPunkt referenzPunkt)
		{
			// Returns only the wrap offset, not the distance: add it to the reference point to get
			// the nearest copy on the 1024x768 field.
			int x_temp;
			int y_temp;

			CPunkt temp = new CPunkt(0,0);

			x_temp = this.x - referenzPunkt.x;
			y_temp = this.y - referenzPunkt.y;

			// A horizontal gap below -512 or above 511 is shorter the other way round, e.g. this.x
			// 1000 and reference 10 give a gap of 990 and an offset of +1024.
			if (x_temp < -512)
			{
				temp.x = -1024;
			}
			else if (x_temp > 511)
			{
				temp.x = +1024;
			}

			if (y_temp < -384)
			{
				temp.y = -768;
			}
			else if (y_temp > 383)
			{
				temp.y = +768;
			}

			return temp;
		}

		/// <summary>
		/// Rechnet zwischen 'this' und 'referenzpunkt' die Entfernung aus
		/// </summary>
		/// <param name="referenzpunkt">Punkt von dem aus die Entfernungsberechnung gemacht werden soll.</param>
		/// <returns>double entfernung</returns>
		public double Entfernung(CPunkt referenzpunkt)
		{
			// Plain straight-line distance with no wrap-around.
			double diff_x = x_dbl - referenzpunkt.x_double;
			double diff_y = y_dbl - referenzpunkt.y_double;

			// Wurzel ziehen
			return Math.Sqrt((diff_x * diff_x) + (diff_y * diff_y));
		}
		/// <summary>
		/// Rechnet zwischen 'this' und 'referenzpunkt' die Entfernung aus
		/// </summary>
		/// <param name="referenzpunkt">Punkt von dem aus die Entfernungsberechnung gemacht werden soll.</param>
		/// <returns>double entfernung</returns>
		public double Entfernung_XY(CPunkt referenzpunkt)
		{
			double diff_x = x_dbl - referenzpunkt.x_double;
			double diff_y = y_dbl - referenzpunkt.y_double;

			// X
			for(;diff_x<(-1024/2);diff_x+=1024);
			for(;diff_x>(1024/2-1);diff_x-=1024);

			// Y
			for(;diff_y<(-768/2);diff_y+=768);
			for(;diff_y>(768/2-1);diff_y-=768);


			// Wurzel ziehen
			return Math.Sqrt((diff_x * diff_x) + (diff_y * diff_y));
		}
		/// <summary>
		/// Rechnet zwischen 'this' und 'referenzpunkt' die Entfernung 'int' aus
		/// </summary>
		/// <param name="referenzpunkt">Punkt von dem aus die Entfernungsberechnung gemacht werden soll.</param>
		/// <returns>int entfernung</returns>
		public double Entfernung_Quadrat(CPunkt referenzpunkt)
		{
			// Uses the truncated int coordinates and no square root, so it suits comparisons only;
			// very large differences can overflow int.
			int diff_x = this.x - referenzpunkt.x;
			int diff_y = this.y - referenzpunkt.y;

			return ((diff_x * diff_x) + (diff_y * diff_y));
		}


		/// <summary>
		/// Vergleich zwischen 'punkt1' und 'punkt2' welche Entfernung ist geringer.<br></br>
		/// gibt '<b>CPunkt</b>' zurück welche die geringte Entfernung
		/// </summary>
		/// <param name="punkt1">Punkt1 der zu ermittelden Entfernung.</param>
		/// <param name="punkt2">Punkt2 der zu ermittelden Entfernung.</param>
		/// <returns><see cref="CPunkt">Punkt der geringsten Entfernung</see></returns>
		public CPunkt geringsteEntfernung(CPunkt punkt1, CPunkt punkt2)
		{
			double punkt1Entfernung;
			double punkt2Entfernung;

			punkt1Entfernung = Entfernung(punkt1);
			punkt2Entfernung = Entfernung(punkt2);

			// On a tie punkt2 is returned.
			if (punkt1Entfernung < punkt2Entfernung)
			{
				return punkt1;
			}
			
			return punkt2;
		}

		/// <summary>
		/// Vergleich zwischen 'this' und alle CPunkt-Klassen die in der Arrayliste sind.<br></br>
		/// gibt '<b>CPunkt</b>' zurück welche die geringte Entfernung
		/// </summary>
		/// <param name="punkteliste">Punkt-Referenz auf die Punktliste der zu ermittelden Entfernung.</param>
		/// <returns><see cref="CPunkt">Punkt der geringsten Entfernung</see></returns>
		public CPunkt geringsteEntfernung(ArrayList punkteliste)
		{
			// Returns a new point holding a copy of the nearest entry, not the list element
			// itself.
			CPunkt cls_temp_punkt = new CPunkt(0, 0);

			double entfernung;
			// Start value above any distance on the field; a point farther than this is never
			// picked.
			double kleinsteEntfernung = 2097151;
			bool found = false;

			foreach (CPunkt cls_punkt in punkteliste)
			{
				entfernung = Entfernung(cls_punkt);
				
				if (entfernung < kleinsteEntfernung)
				{
					found = true;

					cls_punkt.CopyTo(ref cls_temp_punkt); 
					kleinsteEntfernung = entfernung;
				}
			}

			// Null for an empty list or when nothing lies closer than the start value.
			if (found == false)
			{
				return null;
			}

			return cls_temp_punkt;

		}
		
		/// <summary>
		/// Berechnet den Lotfußpunkt von 'this' auf die Referenzgerade.
		/// </summary>
		/// <param name="referenzgerade">Gerade, auf die das Lot gefällt wird.</param>
		/// <returns>CPunkt - Lotfußpunkt</returns>
		public CPunkt Distanzpunkt(CGerade referenzgerade)
		{
			// Line through this point with the perpendicular slope; its intersection with the
			// reference line is the foot of the perpendicular.
			CGerade cls_gerade = new CGerade(x_dbl, y_dbl, referenzgerade.m_senkrechte);

			return cls_gerade.Schnittpunkt(referenzgerade);
		}

		/// <summary>
		/// Kopiert die Werte Instanz 'this' aufs 'referenzPunkt'.
		/// </summary>
		/// <param name="referenzPunkt">zu kopierende Punkt</param>
		public void CopyTo(ref CPunkt referenzPunkt)
		{
			referenzPunkt.x_double = this.x_dbl;
			referenzPunkt.y_double = this.y_dbl;
		}




		/// <summary>
		/// Addieren von Punkt1 auf Punkt2.
		/// </summary>
		/// <param name="punkt1"><see cref="CPunkt">Referenz auf CPunkt</see> Punkt 1.</param>
		/// <param name="punkt2"><see cref="CPunkt">Referenz auf CPunkt</see> Punkt 2.</param>
		/// <returns><see cref="CPunkt">Referenz auf CPunkt</see> Punkt 3.</returns>
		public static CPunkt operator+(CPunkt punkt1, CPunkt punkt2)
		{
			return new CPunkt(punkt1.x_double + punkt2.x_double, punkt1.y_double + punkt2.y_double);
		}
		/// <summary>
		/// Multiplizieren von Punkt1 auf Punkt2.
		/// </summary>
		/// <param name="punkt1"><see cref="CPunkt">Referenz auf CPunkt</see> Punkt 1.</param>
		/// <param name="punkt2"><see cref="CPunkt">Referenz auf CPunkt</see> Punkt 2.</param>
		/// <returns><see cref="CPunkt">Referenz auf CPunkt</see> Punkt 3.</returns>
		public static CPunkt operator*(CPunkt punkt1, CPunkt punkt2)
		{
			// Reflects punkt1 through punkt2: (0,0) * (3,4) gives (6,8). It is not a
			// multiplication.
			int temp_x = punkt2.x - punkt1.x;
			int temp_y = punkt2.y - punkt1.y;

			return new CPunkt(punkt2.x + temp_x, punkt2.y + temp_y);
		}
		/// <summary>
		/// Vergleichen von Punkt1 auf Punkt2.
		/// </summary>
		/// <param name="punkt1"><see cref="CPunkt">Referenz auf CPunkt</see> Punkt 1.</param>
		/// <param name="punkt2"><see cref="CPunkt">Referenz auf CPunkt</see> Punkt 2.</param>
		/// <returns>gibt true und false</returns>
		public static bool operator==(CPunkt punkt1, CPunkt punkt2)
		{
			// ermöglicht null-Vergleich.
			object o = punkt1;
			object p = punkt2;

			if (o == null && p == null)
			{
				return true;
			}
			if (o == null || p == null)
			{
				return false;
			}

			// Compares the truncated int coordinates, so (1.2, 1.9) equals (1.8, 1.1).
			return (punkt1.x == punkt2.x) && (punkt1.y == punkt2.y) ? true : false;
		}
		/// <summary>
		/// Vergleichen von Punkt1 auf Punkt2.
		/// </summary>
		/// <param name="punkt1"><see cref="CPunkt">Referenz auf CPunkt</see> Punkt 1.</param>
		/// <param name="punkt2"><see cref="CPunkt">Referenz auf CPunkt</see> Punkt 2.</param>
		/// <returns>gibt true und false</returns>
		public static bool operator!=(CPunkt punkt1, CPunkt punkt2)
		{
			return !(punkt1 == punkt2);
		}




		#region public Eigenschaften

		/// <summary>X-Wert CPunkt.</summary>
		public int x
		{
			get {return x_int;} 
			set 
			{
				x_int = value; 
				x_dbl = value; 
			}
		}
		/// <summary>Y-Wert CPunkt.</summary>
		public int y
		{
			get {return y_int;} 
			set 
			{
				y_int = value; 
				y_dbl = value; 
			}
		}
		/// <summary>X-Wert CPunkt als Double</summary>
		public double x_double
		{
			get {return x_dbl;} 
			set 
			{
				x_dbl = value; 
				x_int = (int)value; 
			}
		}
		/// <summary>Y-Wert CPunkt als Double</summary>
		public double y_double
		{
			get {return y_dbl;} 
			set 
			{
				y_dbl = value; 
				y_int = (int)value; 
			}
		}

		/// <summary>
		/// Gibt Punkt als String aus.
		/// </summary>
		/// <returns>
		/// 'x' = 12345 
		/// 'y' = 45678
		/// </returns>
		public override string ToString()
		{
			return string.Format("x={0:0000} y={1:0000}", x, y);
		}

		/// <summary>
		/// Nicht verwendete Hilfsfunktion - nur zur Vereinheitlichung erforderlich.
		/// </summary>
		/// <returns>immer 0</returns>
		public override int GetHashCode()
		{
			// Every point has the same hash code, so all points land in one bucket of a hash
			// table.
			return 0;
		}
		/// <summary>
		/// Vergleicht wie der Operator ==.
		/// </summary>
		/// <param name="o">Referenz auf Punkt</param>
		/// <returns>true, wenn o ein Punkt mit gleichen Ganzzahlkoordinaten ist</returns>
		public override bool Equals(object o)
		{
			return this == (o as CPunkt);
		}

		#endregion



	}


}

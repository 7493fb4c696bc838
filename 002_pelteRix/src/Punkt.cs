/*
 * A point whose int and double coordinates are kept in step by the setters; setting a double
 * truncates toward zero for the int, e.g. -2.7 gives -2. DeltaPunkt shifts a point without any
 * screen wrap.
 */
using System;

namespace pelteRix
{
	public class Punkt
	{
		public Punkt(int x, int y)
		{
			x_int = x;
			y_int=y;
		}

		public Punkt(double x, double y)
		{
			x_dbl = x;
			y_dbl = y;
		}

		private int cls_x_int;
		public int x_int
		{
			get {return cls_x_int;}
			set 
			{
				cls_x_int = value;
				cls_x_dbl = cls_x_int;
			}
		}

		private int cls_y_int;
		public int y_int
		{
			get {return cls_y_int;}
			set 
			{
				cls_y_int = value;
				cls_y_dbl = cls_y_int;
			}
		}
		
		private double cls_x_dbl;
		public double x_dbl
		{
			get {return cls_x_dbl;}
			set 
			{
				cls_x_dbl = value;
				cls_x_int = (int)cls_x_dbl;
			}
		}

		private double cls_y_dbl;
		public double y_dbl
		{
			get {return cls_y_dbl;}
			set 
			{
				cls_y_dbl = value;
				cls_y_int = (int)cls_y_dbl;
			}
		}		

		/// <summary>
		/// Berechnung der Entfernung zwischen zwei Punkten
		/// </summary>
		public static double Distance(Punkt point1, Punkt point2)
		{
			// Uses the double values, so points built from doubles keep their fractions.
			double d_x = point1.x_dbl - point2.x_dbl;
			double d_y = point1.y_dbl - point2.y_dbl;
			d_x = d_x * d_x;
			d_y = d_y * d_y;
			return Math.Sqrt(d_x + d_y);
		}

		/// <summary>
		/// Aenderung der x und y-Koordinate um alle Bildschirmraender erlaubt!
		/// </summary>
		public static Punkt DeltaPunkt(Punkt StartPunkt, int delta_x, int delta_y)
		{
			return new Punkt(StartPunkt.x_dbl + delta_x, StartPunkt.y_dbl + delta_y);
		}

		/// <summary>
		/// Returns true when the steps from point1 to point2 and from point2 to point3 have the
		/// same sign in both x and y, with a zero step counted as positive; e.g. (0,0), (2,1),
		/// (3,1) gives true.
		/// </summary>
		public static bool _PunkteInReihenfolge(Punkt point1, Punkt point2, Punkt point3)
		{
			bool xteil1, yteil1, xteil2, yteil2;
			xteil1 = (point2.x_dbl-point1.x_dbl) >= 0;
			yteil1 = (point2.y_dbl-point1.y_dbl) >= 0;
			xteil2 = (point3.x_dbl-point2.x_dbl) >= 0;
			yteil2 = (point3.y_dbl-point2.y_dbl) >= 0;

			return ((xteil1 == xteil2) && (yteil1 == yteil2));

		}
	
	}
	
}

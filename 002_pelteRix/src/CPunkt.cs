/*
 * A point on the wrapping play field that holds both integer and double coordinates, which every
 * setter keeps in step. Distances are available plain (Entfernung), wrapped across screen edges
 * (Entfernung_XY) or squared on the integer values. Helpers pick the nearest point, drop a
 * perpendicular onto a CGerade or extrapolate one step. Equality compares only the integer
 * coordinates.
 */
using System;
using System.Collections;

namespace pelteRix
{

	public class CPunkt
	{


		#region Variables

		private int x_int;

		private int y_int;

		private double x_dbl;

		private double y_dbl;

		#endregion // #region


		#region Constructors 

		public CPunkt()
		{
			x_int = 0;
			y_int = 0;
			x_dbl = 0;
			y_dbl = 0;

		}

		public CPunkt(int x, int y)
		{
			x_int = x;
			y_int = y;
			x_dbl = x;
			y_dbl = y;
		}

		public CPunkt(double x, double y)
		{
			x_int = (int)x;
			y_int = (int)y;
			x_dbl = x;
			y_dbl = y;
		}
		#endregion // #region


		#region Public Methods

		/// <summary>
		/// Returns a wrap offset rather than a point: x is ±1024 when this point lies more than
		/// half a field width from the reference, y is ±768 for half a field height, and 0
		/// otherwise. This x 10 against a reference x of 1000 gives -1024.
		/// </summary>
		public CPunkt KorrektXY(ref CPunkt referenzPunkt)
		{	int dx, dy;
			CPunkt korrekt_punkt = new CPunkt(0, 0); 

			dx = x - referenzPunkt.x;
			dy = y - referenzPunkt.y;

			if (dx < -512)
			{
				korrekt_punkt.x = -1024;
			}
			else if (dx > 511)
			{
				korrekt_punkt.x = 1024;
			}

			if (dy < -384)
			{
				korrekt_punkt.y = -768;
			}
			else if (dy > 383)
			{
				korrekt_punkt.y = 768;
			}

			return korrekt_punkt;
		}


		public double Entfernung(CPunkt referenzpunkt)
		{	double delta_x, delta_y;

			delta_x = x_dbl - referenzpunkt.x_double;
			delta_y = y_dbl - referenzpunkt.y_double;

			return Math.Sqrt(delta_x*delta_x + delta_y*delta_y);
		}

		public double Entfernung_XY(CPunkt referenzpunkt)
		{
			double delta_x, delta_y;

			delta_x = x_dbl - referenzpunkt.x_double;
			// Folds each difference into [-512, 511] and [-384, 383], the shorter way around a
			// 1024 by 768 field: x 10 against 1000 gives -990, folded to 34.
			while (delta_x < -512)
				delta_x += 1024;
			while (delta_x > 511)
				delta_x -= 1024;
			delta_y = y_dbl - referenzpunkt.y_double;
			while (delta_y < -384)
				delta_y += 768;
			while (delta_y > 383)
				delta_y -= 768;

			return Math.Sqrt(delta_x*delta_x + delta_y*delta_y);
		}


		public double Entfernung_Quadrat(CPunkt referenzpunkt)
		{
			// Uses the integer coordinates without wrapping; meant for comparisons, since no
			// square root is taken.
			int delta_x, delta_y;

			delta_x = x - referenzpunkt.x;
			delta_y = y - referenzpunkt.y;

			return delta_x*delta_x + delta_y*delta_y;
		}

		public CPunkt geringsteEntfernung(CPunkt punkt1, CPunkt punkt2)
		{
			double result;
			result = Entfernung(punkt1);

			// Ties go to punkt2.
			if (result < Entfernung(punkt2))
				return punkt1;

			return punkt2;
		}
		
		public CPunkt geringsteEntfernung(ArrayList punkteliste)
		{
			CPunkt result;
			double entfernung;
			double kleinsteEntfernung;
			bool found;

			result = new CPunkt(0, 0);
			// Points at or beyond this starting distance are never chosen. An empty list gives
			// null, and ties keep the earlier point. The result is a fresh copy, not a list
			// element.
			kleinsteEntfernung = 2.097151E+06;
			found = false;

			foreach (CPunkt referenzpunkt in punkteliste)
			{
				entfernung = Entfernung(referenzpunkt);
				if (entfernung < kleinsteEntfernung)
				{
					found = true;
					referenzpunkt.CopyTo(ref result);
					kleinsteEntfernung = entfernung;
				}
			}

			if (!found)
				return null;

			return result;
		}

		public CPunkt Distanzpunkt(CGerade referenzgerade)
		{
			CGerade temp;

			// A line through this point with the perpendicular slope crosses the given line at the
			// foot of the perpendicular.
			temp = new CGerade(x_dbl, y_dbl , referenzgerade.m_senkrechte);
			return temp.Schnittpunkt(referenzgerade);
		}

		public void CopyTo(ref CPunkt referenzPunkt)
		{
			referenzPunkt.x_double    = x_dbl;
			referenzPunkt.y_double    = y_dbl;
		}
		#endregion // #region




		#region Operators / User defined Eperators
				public static CPunkt operator +(CPunkt punkt1, CPunkt punkt2)
		{
			return new CPunkt(punkt1.x_double + punkt2.x_double, punkt1.y_double + punkt2.y_double);
		}

		/// <summary>
		/// Extrapolates one step past punkt2 by punkt2 - punkt1: (0,0) and (3,4) give (6,8).
		/// </summary>
		public static CPunkt operator *(CPunkt punkt1, CPunkt punkt2)
		{	int dx, dy;
			dx = punkt2.x - punkt1.x;
			dy = punkt2.y - punkt1.y;
			return new CPunkt( punkt2.x + dx, punkt2.y + dy );
		}

		public static bool operator ==(CPunkt punkt1, CPunkt punkt2)
		{
			// Casting to object keeps the null checks from calling this operator again.
			object temp1 = punkt1,
				   temp2 = punkt2;
			if (temp1 == null && temp2 == null)
			    return true;

			if (temp1 == null || temp2 == null)
				return false;
			
			return (
				   (punkt1.x == punkt2.x) &&
				   (punkt1.y == punkt2.y)
				   );
		}

		public static bool operator !=(CPunkt punkt1, CPunkt punkt2)
		{
			return !(punkt1 == punkt2);
		}
		#endregion // #region




		#region Public Properties

		public override string ToString()
		{
			return String.Format("x={0:0000} y={1:0000}", x, y);
		}

		public override int GetHashCode()
		{	return 0;
		}

		public override bool Equals(object o)
		{	return this == (o as CPunkt);
		}

		public int x
		{
			get
			{
				return x_int;
			}
			set
			{
				x_int = value;
				x_dbl = value;
			}
		}
		public int y
		{
			get
			{
				return y_int;
			}
			set
			{
				y_int = value;
				y_dbl = value;
			}
		}
		public double x_double
		{
			get
			{
				return x_dbl;
			}
			set
			{
				// The integer copy is truncated toward zero: -3.7 gives -3.
				x_dbl = value;
				x_int = (int)value;
			}
		}
		public double y_double
		{
			get
			{
				return y_dbl;
			}
			set
			{
				y_dbl = value;
				y_int = (int)value;
			}
		}

		#endregion
	}

}

/*
 * Models a straight line y = m*x + b with two anchor points, used for flight paths and aiming
 * lines. Every constructor and every change derives m, b and any missing anchor so that the three
 * stay consistent. The slope always passes through Trim_M, so no line is exactly horizontal or
 * vertical. Fx and Fy evaluate the line in either direction, and Schnittpunkt and
 * Kreisschnittpunkt solve crossings with another line or a CKreis.
 */
using System;
using System.Collections;

namespace pelteRix
{

	public class CGerade
	{
		
		/// <summary>
		/// Smallest slope magnitude kept; it is also put in place of a zero coordinate difference.
		/// </summary>
		private const double AUFLOESUNG_M = 0.0001;

		private double       cls_m;
		private double       cls_b;
		private CPunkt		cls_start_punkt;
		private CPunkt		cls_ende_punkt;


		#region Constructors 

		public CGerade(CPunkt start_punkt, CPunkt ende_punkt)
		{
			cls_start_punkt = start_punkt;
			cls_ende_punkt = ende_punkt;
			setGerade();
		}

		public CGerade(CPunkt start_punkt, double x, double y)
		{
			cls_start_punkt = start_punkt;
			cls_ende_punkt = new CPunkt(x, y);
			setGerade();
		}
		public CGerade(double x, double y, CPunkt ende_punkt)
		{
			cls_start_punkt = new CPunkt(x, y);
			cls_ende_punkt = ende_punkt;
			setGerade();
		}
		public CGerade(double x_start, double y_start, double x_ende, double y_ende)
		{
			cls_start_punkt = new CPunkt(x_start, y_start);
			cls_ende_punkt = new CPunkt(x_ende, y_ende);
			setGerade();
		}
		public CGerade(double x_koordinate, double y_koordinate, double m_value)
		{
			cls_start_punkt = new CPunkt(x_koordinate, y_koordinate);
			setGerade(m_value);
		}
		public CGerade(double m_value, double b_value)
		{
			// Anchors the line at its y-axis crossing (0,b) and puts the second point 500 further
			// along whichever axis the line mostly runs along; m=2, b=10 gives (250, 510).
			double stretch = 500;
			cls_b = b_value;
			cls_m = Trim_M(m_value);
			cls_start_punkt = new CPunkt(0, cls_b);
			if (Math.Abs(cls_m) < 1.0)
			{	cls_ende_punkt = new CPunkt(stretch, stretch*cls_m + cls_b);
			}
			else
			{	cls_ende_punkt = new CPunkt(stretch / cls_m , cls_b + stretch);
			}
		}

		#endregion // #region


		#region Private Methods

		private	void setGerade(double m_value)
		{
			cls_m = Trim_M(m_value);
			// b follows from the start point. The end point is then placed 500 units on, along x
			// for shallow lines and along y for steep ones.
			cls_b = cls_start_punkt.y_double - cls_m * cls_start_punkt.x_double;

			double stretch;

			if (Math.Abs(cls_m) < 1.0)             // cls_m sehr klein also langezogen
			{	stretch = cls_start_punkt.x_double + 500;
				cls_ende_punkt = new CPunkt(stretch, stretch*cls_m + cls_b);
			}
			else                                   // cls_m groß  also schmal
			{	stretch = cls_start_punkt.y_double + 500;
				cls_ende_punkt = new CPunkt((stretch - cls_b) / cls_m, stretch);
			}
		}


		
		
		private void setGerade()
		{
			double delta_x = cls_ende_punkt.x_double - cls_start_punkt.x_double;
			double delta_y = cls_ende_punkt.y_double - cls_start_punkt.y_double;

			// Zero differences are replaced so that the division never hits zero: start (0,0) and
			// end (0,10) give m = 10/0.0001, which is clamped to 10000, and b = 10.
			if (delta_x == 0)
				delta_x = AUFLOESUNG_M;

			if (delta_y == 0)
				delta_y = AUFLOESUNG_M;

			cls_m = Trim_M(delta_y / delta_x);
			cls_b = cls_ende_punkt.y_double - cls_m * cls_ende_punkt.x_double;
		}

		/// <summary>
		/// Clamps the slope magnitude into [0.0001, 10000] and keeps its sign: 0 becomes +0.0001,
		/// -20000 becomes -10000 and -0.00001 becomes -0.0001.
		/// </summary>
		private double  Trim_M(double   m_value)
		{	double temp_m;
			temp_m = m_value;

			if (temp_m == 0)
			{
				temp_m = AUFLOESUNG_M;
			}
			else if (temp_m < 0)
			{
				if   (temp_m < -10000)
					temp_m = -10000;
				else if (temp_m > -AUFLOESUNG_M)
					temp_m = -AUFLOESUNG_M;
			}
			else
			{
				if    (temp_m > 10000)
					temp_m = 10000;
				else if (temp_m < AUFLOESUNG_M)
					temp_m = AUFLOESUNG_M;
			}

			return temp_m;
		}
		
		public int Fx(int x_value)
		{
			return Fx((double)x_value);
		}

		public int Fx(CPunkt referenzPunkt)
		{
			return Fx(referenzPunkt.x_double);
		}

		public int Fx(double x_value)
		{	return (int)Fx_double(x_value);
		}


		#endregion // #region

		#region Public Methods

		public double Fx_double(int x_value)
		{
			return Fx_double((double)x_value);
		}

		public double Fx_double(CPunkt referenzPunkt)
		{
			return Fx_double(referenzPunkt.x_double);
		}

		public double Fx_double(double x_value)
		{
			double result;
			result = cls_m * x_value + cls_b;
			return result;
		}

		public int Fy(int y_value)
		{
			return Fy((double)y_value);
		}

		public int Fy(CPunkt referenzPunkt)
		{
			return Fy(referenzPunkt.y_double);
		}

		public int Fy(double y_value)
		{	return (int)Fy_double(y_value);
		}

		public double Fy_double(int y_value)
		{
			return Fy_double((double)y_value);
		}

		public double Fy_double(CPunkt referenzPunkt)
		{
			return Fy_double(referenzPunkt.y_double);
		}
		public double Fy_double(double y_value)
		{
			double result;
			// Inverse of Fx_double, solving for x at a given y; m is never zero after trimming.
			result = (y_value - cls_b) / m;
			return result;
		}

		/// <summary>
		/// Setting both line equations equal gives x = (b1-b2)/(m2-m1). The result is null for
		/// equal trimmed slopes. For example, y=x+2 and y=3x meet at x=1, y=3.
		/// </summary>
		public CPunkt Schnittpunkt(CGerade referenzGerade)
		{	double x_result, y_result;

			double b1  = cls_b - referenzGerade.b;
			double m2  = referenzGerade.m - cls_m;
			if (m2 == 0)
				return null;

			// Lines with equal intercepts meet on the y-axis at (0, b).
			if (b1 == 0)     // cls_b == referenzGerade.b)
			{	x_result = 0;
				y_result = cls_b ;
			}
			else
			{	x_result = b1/m2;
				y_result = Fx_double(x_result);	
			}

			return new CPunkt(x_result, y_result);
		}

		public ArrayList Kreisschnittpunkt(CKreis referenzKreis)
		{	ArrayList  ergebnis = new ArrayList();
			CPunkt     punkt1, punkt2;

			// Works relative to the circle centre: result is the line's height above the centre at
			// the centre's x, so the line becomes v = m*u + result.
			double result = Fx_double(referenzKreis.Mittelpunkt) - referenzKreis.Mittelpunkt.y_double;

			double y_delta2 = result * result;
			double m2_plus = 1 + cls_m * cls_m;
			double r2      = (referenzKreis.Radius_double * referenzKreis.Radius_double);

			// Reduced discriminant of (1+m^2)u^2 + 2*m*result*u + result^2 - r^2 = 0. Zero gives
			// one tangent point, a positive value gives two points and a negative value gives an
			// empty list.
			double erg = r2 * m2_plus - y_delta2;

			double x_temp, y_temp;
			if (erg == 0)
			{	x_temp   = - (cls_m * result) / m2_plus;
				y_temp   = result / m2_plus;


				punkt1   = new CPunkt(x_temp + referenzKreis.Mittelpunkt.x_double, y_temp + referenzKreis.Mittelpunkt.y_double);
				ergebnis.Add(punkt1);
			}
			else if (erg > 0)
			{	erg = Math.Sqrt(erg);
				// The roots are u = (-m*result minus or plus sqrt)/(1+m^2), with v = m*u + result,
				// and both are shifted back by the centre.
				x_temp   = - (cls_m * result + erg) / m2_plus;
				y_temp   = (result - cls_m * erg) / m2_plus;

				punkt1   = new CPunkt(x_temp + referenzKreis.Mittelpunkt.x_double, y_temp + referenzKreis.Mittelpunkt.y_double);
				x_temp   = - (cls_m * result - erg) / m2_plus;
				y_temp   = (result + cls_m * erg) / m2_plus;
				punkt2   = new CPunkt(x_temp + referenzKreis.Mittelpunkt.x_double, y_temp + referenzKreis.Mittelpunkt.y_double);

				ergebnis.Add(punkt1);
				ergebnis.Add(punkt2);
			}
			
			return ergebnis;
			
		}


		// public void Endpunkt(CPunkt startpunkt, CPunkt endpunkt) ist weiter unten

		public void Endpunkt(int x, int y)
		{
			Endpunkt((double)x, (double)y);
		}

		/// <summary>
		/// Writes into the existing end-point object, so a CPunkt that was handed to a constructor
		/// or to Endpunkt(CPunkt) changes too.
		/// </summary>
		public void Endpunkt(double x, double y)
		{
			cls_ende_punkt.x_double   = x;
			cls_ende_punkt.y_double   = y;
			setGerade();
		}

		public void Endpunkt(CPunkt endpunkt)
		{
			cls_ende_punkt   = endpunkt;
			setGerade();
		}

		public void Endpunkt(CPunkt startpunkt, CPunkt endpunkt)
		{
			cls_start_punkt = startpunkt;
			cls_ende_punkt   = endpunkt;
			setGerade();
		}

		#endregion // #region
	
		#region Public Properties

		/// <summary>
		/// Reading re-applies Trim_M. Setting keeps the start point and rebuilds b and the end
		/// point.
		/// </summary>
		public double m
		{	get
			{	return Trim_M(cls_m);
			}
			set
			{	setGerade(value);
			}
		}

		/// <summary>
		/// Slope of a perpendicular line, -1/m: m=2 gives -0.5.
		/// </summary>
		public double m_senkrechte
		{	get
			{	double temp_m;
				temp_m = Trim_M(cls_m);
				temp_m = - (1/temp_m);
                return temp_m;
			}
		}

		public double b
		{	get
			{	return cls_b;
			}
			// Moves both anchors up or down by the change in b, so they stay on the line with the
			// same slope.
			set
			{	double old_b = cls_b;
				cls_b = value;
				cls_start_punkt.y_double = cls_start_punkt.y_double - (old_b - value);
				cls_ende_punkt.y_double  = cls_ende_punkt.y_double - (old_b - value);
			}
		}

		public override string ToString()
		{
			return String.Format("m={0:#.000} b={1:#.0}", m, b);
		}
		#endregion // #region
	}

}

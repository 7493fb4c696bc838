using System;
using System.Collections;

namespace pelteRix
{
	/// <summary>
	/// Diese Klasse enthält alle Informationen über die Winkel zwischen Raumschiff weitere Objecte anhand von Geraden.
	/// </summary>
	public class CGerade
	{
		#region Konstanten

		/// <summary>
		/// Smallest slope magnitude allowed; it stands in for zero so that m never becomes 0 and
		/// 1/m or division by m stays finite.
		/// </summary>
		private const double AUFLOESUNG_M = 0.0001;

		#endregion

		#region Felder

		// alles private Felder
		#region private Felder

		private double cls_m;
		private double cls_b;
		
		private CPunkt cls_start_punkt;
		private CPunkt cls_ende_punkt;


		#endregion

		#region public Felder

		#endregion

		#endregion

		
		/// <summary>
		/// Variable Instanzierung der Geraden von einem Zeichenpunkt zu anderem.<br></br>
		/// Berechnung von m und b.
		/// </summary> 
		/// <param name="start_punkt">Klasse<b> Punkt-Start</b> der Geraden.</param>
		/// <param name="ende_punkt">Klasse<b> Punkt-Ende</b> der Geraden.</param>
		public CGerade(
			CPunkt start_punkt,
			CPunkt ende_punkt)
		{
			// kopieren der übergebenen Referenzen
			cls_start_punkt = start_punkt;
			cls_ende_punkt = ende_punkt;

			// berechnen der Geradengleichung
			setGerade();
		}		
		/// <summary>
		/// Variable Instanzierung der Geraden von einem Zeichenpunkt zu anderem.<br></br>
		/// Berechnung von m und b.
		/// </summary> 
		/// <param name="start_punkt">Klasse<b> Punkt-Start</b> der Geraden.</param>
		/// <param name="x">X-Koordinate<b> Endpunkt</b> der Geraden.</param>
		/// <param name="y">Y-Koordinate<b> Endpunkt</b> der Geraden.</param>
		public CGerade(
			CPunkt start_punkt,
			double x,
			double y)
		{
			// kopieren der übergebenen Referenzen
			cls_start_punkt = start_punkt;
			cls_ende_punkt = new CPunkt(x, y);;

			// berechnen der Geradengleichung
			setGerade();
		}		
		/// <summary>
		/// Variable Instanzierung der Geraden von einem Zeichenpunkt zu anderem.<br></br>
		/// Berechnung von m und b.
		/// </summary> 
		/// <param name="x">X-Koordinate<b> Startpunkt</b> der Geraden.</param>
		/// <param name="y">Y-Koordinate<b> Startpunkt</b> der Geraden.</param>
		/// <param name="ende_punkt">Klasse<b> Punkt-Ende</b> der Geraden.</param>
		public CGerade(
			double x,
			double y,
			CPunkt ende_punkt)
		{
			// kopieren der übergebenen Punkt
			cls_start_punkt = new CPunkt(x, y);
			cls_ende_punkt = ende_punkt;

			// berechnen der Geradengleichung
			setGerade();
		}
		/// <summary>
		/// Variable Instanzierung der Geraden von einem Zeichenpunkt zu anderem.<br></br>
		/// Berechnung von m und b.
		/// </summary> 
		/// <param name="x_start">X-Koordinate<b> Start-Punkt</b> der Geraden.</param>
		/// <param name="y_start">Y-Koordinate<b> Start-Punkt</b> der Geraden.</param>
		/// <param name="x_ende">X-Koordinate<b> End-Punkt</b> der Geraden.</param>
		/// <param name="y_ende">Y-Koordinate<b> End-Punkt</b> der Geraden.</param>
		public CGerade(
			double x_start,
			double y_start,
			double x_ende,
			double y_ende)
		{
			// kopieren der übergebenen Punkt
			cls_start_punkt = new CPunkt(x_start, y_start);
			cls_ende_punkt = new CPunkt(x_ende, y_ende);

			// berechnen der Geradengleichung
			setGerade();
		}
		/// <summary>
		/// Variable Instanzierung der Geraden von einem Zeichenpunkt zu anderem.<br></br>
		/// Berechnung von m und b.
		/// </summary> 
		/// <param name="x_koordinate">X-Koordinate<b> Start-Punkt</b> der Geraden.</param>
		/// <param name="y_koordinate">Y-Koordinate<b> Start-Punkt</b> der Geraden.</param>
		/// <param name="m_value">Wert<b> Steigung</b> der Geraden.</param>
		public CGerade(
			double x_koordinate,
			double y_koordinate,
			double m_value)
		{
			// kopieren der übergebenen Punkt
			cls_start_punkt = new CPunkt(x_koordinate, y_koordinate);

			// berechnen der Geradengleichung
			setGerade(m_value);
		}
		/// <summary>
		/// Variable Instanzierung der Geraden von einem Zeichenpunkt zu anderem.<br></br>
		/// Berechnung der Start- und Endpunkte.
		/// </summary> 
		/// <param name="m_value">Wert<b> Steigung</b> der Geraden.</param>
		/// <param name="b_value">Wert<b> Versatz</b> der Geraden.</param>
		public CGerade(
			double m_value,
			double b_value)
		{	
			// Fixed span used only to place a far end point for drawing; it does not affect m or
			// b.
			double diff = 500;
		
			// Übernehmen der Parameter
			cls_b = b_value;				// Versatz der Geraden ist gesetzt.
			// b is taken as given and the start point is put on the y axis at (0, b).
			cls_m = Trim_M(m_value);		// Steigung der Geraden --> Methode zur 'getrimmten' Übergabe.

			// Startpunkt mit Koordinaten versehen.
			cls_start_punkt = new CPunkt(0, cls_b);
			
			// Wenn abs(m) kleiner 1 --> Endpunkte über die x-Achse festlegen - sonst über die y-Achse.
			if (System.Math.Abs(cls_m) < 1)
			{
				// Endpunkte werden hochskaliert!!!! (für Zeichneoperationen)
				cls_ende_punkt = new CPunkt(diff, diff * cls_m + cls_b);
			}
			else
			{
				// Endpunkte werden hochskaliert!!!! (für Zeichneoperationen)
				cls_ende_punkt = new CPunkt(diff / cls_m, cls_b + diff);
			}
		}
		/// <summary>
		/// Geradengleichung wird anhand von M und B ermittelt<br></br>
		/// und die Start- und Endpunkte werden angepasst
		/// </summary>
		/// <param name="m_value">Wert<b> Steigung</b> der Geraden.</param>
		private void setGerade(double m_value)
		{
			// Overwritten in both branches below; the end point lies 500 units past the start
			// along whichever axis the line changes faster on.
			double diff = 500;

			cls_m = Trim_M(m_value);
			// b is derived so that the line passes through the start point with the trimmed slope.
			cls_b = cls_start_punkt.y_double - cls_m * cls_start_punkt.x_double;

			// Wenn abs(m) kleiner 1 --> Endpunkte über die x-Achse festlegen - sonst über die y-Achse.
			if (System.Math.Abs(cls_m) < 1)
			{
				// Endpunkte werden hochskaliert!!!! (für Zeichneoperationen)
				diff = cls_start_punkt.x_double + 500;
				cls_ende_punkt = new CPunkt(diff, diff * cls_m + cls_b);
			}
			else
			{
				diff = cls_start_punkt.y_double + 500;
				// Endpunkte werden hochskaliert!!!! (für Zeichneoperationen)
				cls_ende_punkt = new CPunkt((diff - cls_b) / cls_m, diff);
			}

			

		}
		/// <summary>
		/// Geradengleichung wird anhand von Start- und Endpunktkoordinaten ermittelt.
		/// </summary> 
		private void setGerade()
		{
			// Slope comes from the two end points; both must be set before this runs.
			double diff_x = cls_ende_punkt.x_double - cls_start_punkt.x_double;
			double diff_y = cls_ende_punkt.y_double - cls_start_punkt.y_double;
			
			// A vertical line would give diff_x 0 and an infinite slope; replacing it with 0.0001
			// yields a large finite slope that Trim_M then clamps to 10000.
			if (diff_x == 0)
			{
				diff_x = AUFLOESUNG_M;
			}

			// A horizontal line would give m 0; Trim_M would also lift it, so this only keeps the
			// slope at the minimum magnitude.
			if (diff_y == 0)
			{
				diff_y = AUFLOESUNG_M;
			}

			// Diffenzen abziehen
			cls_m = Trim_M(diff_y / diff_x);
			// Uses the end point; with an untrimmed slope the start point would give the same b,
			// but after clamping the line passes exactly through the end point only.
			cls_b = cls_ende_punkt.y_double - cls_m * cls_ende_punkt.x_double;		
		}
		/// <summary>
		/// Überspült Steigungswerte, die Rechenfehler hervorrufen können.
		/// </summary>
		/// <param name="m_value">Steigungswert.</param>
		/// <returns>double - Steigungswert 'getrimmt'.</returns>
		private double Trim_M(double m_value)
		{
			// Keeps m within 0.0001 <= |m| <= 10000 with its sign, so a zero becomes +0.0001,
			// 0.00001 becomes 0.0001 and -20000 becomes -10000.
			double m_temp = m_value;

			// '0' wird 'AUFLÖSUNG_M' zugewiesen.
			// Steigungswerte '-10000' <= m <= '10000' ist zulässig
			if (m_temp == 0)
			{
				m_temp = AUFLOESUNG_M;
			}
			else if (m_temp < 0 )
			{
				if(m_temp < -10000)
				{
					m_temp = -10000;
				}
				else if(m_temp > -AUFLOESUNG_M)
				{
					m_temp = -AUFLOESUNG_M;
				}
			}
			else
			{
				if(m_temp > 10000)
				{
					m_temp = 10000;
				}
				else if(m_temp < AUFLOESUNG_M)
				{
					m_temp = AUFLOESUNG_M;
				}
			}
			
			return m_temp;
		}

		/// <summary>
		/// Berechnet einen y-Wert, wenn x und y als int definiert sind.<br></br>
		/// Wert ist als int.
		/// </summary>
		/// <param name="x_value">X-Wert</param>
		/// <returns>int - Y-Wert</returns>
		public int Fx(int x_value)
		{
			return Fx((double)x_value);
		}
		/// <summary>
		/// Berechnet einen y-Wert, wenn x und y als Punkt definiert sind.<br></br>
		/// Wert ist als int.
		/// </summary>
		/// <param name="referenzPunkt">Punkt-X - siehe Klasse <see cref="CPunkt"></see></param>
		/// <returns>int - Y-Wert</returns>
		public int Fx(CPunkt referenzPunkt)
		{
			return Fx(referenzPunkt.x_double);
		}
		/// <summary>
		/// Berechnet einen y-Wert, wenn x und y als double definiert sind.<br></br>
		/// Wert ist als int.
		/// </summary>
		/// <param name="x_value">Double-X - siehe Klasse <see cref="CPunkt"></see></param>
		/// <returns>int - Y-Wert</returns>
		public int Fx(double x_value)
		{
			// Truncates toward zero, so -2.7 becomes -2, not -3.
			return (int)Fx_double(x_value);
		}


		/// <summary>
		/// Berechnet einen y-Wert, wenn x und y als int definiert sind.<br></br>
		/// Wert ist als double.
		/// </summary>
		/// <param name="x_value">Int-X - siehe Klasse <see cref="CPunkt"></see></param>
		/// <returns>double - Y-Wert</returns>
		public double Fx_double(int x_value)
		{
			return Fx_double((double)x_value);
		}
		/// <summary>
		/// Berechnet einen y-Wert, wenn x und y als Punkt definiert sind.<br></br>
		/// Wert ist als double.
		/// </summary>
		/// <param name="referenzPunkt">Punkt-X - siehe Klasse <see cref="CPunkt"></see></param>
		/// <returns>double - Y-Wert</returns>
		public double Fx_double(CPunkt referenzPunkt)
		{
			return Fx_double(referenzPunkt.x_double);
		}
		/// <summary>
		/// Berechnet einen y-Wert, wenn x und y als double definiert sind.<br></br>
		/// Wert ist als double.
		/// </summary>
		/// <param name="x_value">Double-X - siehe Klasse <see cref="CPunkt"></see></param>
		/// <returns>double - Y-Wert</returns>
		public double Fx_double(double x_value)
		{
			double y_int;

			y_int =  cls_m * x_value + cls_b;

			return y_int;
		}


		/// <summary>
		/// Berechnet einen x-Wert, wenn x und y als int definiert sind.<br></br>
		/// Wert ist als int.
		/// </summary>
		/// <param name="y_value">Int-Y - siehe Klasse <see cref="CPunkt"></see></param>
		/// <returns>int - X-Wert</returns>
		public int Fy(int y_value)
		{
			return Fy((double)y_value);
		}
		/// <summary>
		/// Berechnet einen x-Wert, wenn x und y als Punkt definiert sind.<br></br>
		/// Wert ist als int.
		/// </summary>
		/// <param name="referenzPunkt">Punkt-Y - siehe Klasse <see cref="CPunkt"></see></param>
		/// <returns>int - X-Wert</returns>
		public int Fy(CPunkt referenzPunkt)
		{
			return Fy(referenzPunkt.y_double);
		}
		/// <summary>
		/// Berechnet einen x-Wert, wenn x und y als double definiert sind.<br></br>
		/// Wert ist als int.
		/// </summary>
		/// <param name="y_value">Double-Y - siehe Klasse <see cref="CPunkt"></see></param>
		/// <returns>int - X-Wert</returns>
		public int Fy(double y_value)
		{
			// Truncates toward zero like Fx.
			return (int)Fy_double(y_value);
		}


		/// <summary>
		/// Berechnet einen x-Wert, wenn x und y als int definiert sind.<br></br>
		/// Wert ist als double.
		/// </summary>
		/// <param name="y_value">Int-Y - siehe Klasse <see cref="CPunkt"></see></param>
		/// <returns>double - X-Wert</returns>
		public double Fy_double(int y_value)
		{
			return Fy_double((double)y_value);
		}
		/// <summary>
		/// Berechnet einen x-Wert, wenn x und y als Punkt definiert sind.<br></br>
		/// Wert ist als double.
		/// </summary>
		/// <param name="referenzPunkt">Punkt-Y - siehe Klasse <see cref="CPunkt"></see></param>
		/// <returns>double - X-Wert</returns>
		public double Fy_double(CPunkt referenzPunkt)
		{
			return Fy_double(referenzPunkt.y_double);
		}
		/// <summary>
		/// Berechnet einen x-Wert, wenn x und y als double definiert sind.<br></br>
		/// Wert ist als double.
		/// </summary>
		/// <param name="y_value">Double-Y - siehe Klasse <see cref="CPunkt"></see></param>
		/// <returns>double - X-Wert</returns>
		public double Fy_double(double y_value)
		{
			// m is never 0 after trimming, so this division stays finite.
			double x_int = (y_value - this.b) / this.m;

			return x_int;
		}

		/// <summary>
		/// Berechnet den Schnittpunkt zwischen aktueller Gerade (this) und Referenzgerade
		/// </summary>
		/// <param name="referenzGerade"/>
		/// <returns>CPunkt<br></br>Wenn Punkt = null - exitieren <br></br>    keine Schnittpunkte</returns>
		public CPunkt Schnittpunkt(CGerade referenzGerade)
		{
			double x;
			double y;

			// Intersection of y = m1 x + b1 and y = m2 x + b2 is at x = (b1 - b2) / (m2 - m1);
			// e.g. m1=1, b1=0, m2=-1, b2=4 gives x = -4 / -2 = 2, y = 2.
			double diff_b = this.b-referenzGerade.b;
			double diff_m = referenzGerade.m - this.m;

			// wenn die Steigung auf der Gesamtlinie konstant ist, gibt es keine Schnittpunkte ==> null
			if (diff_m == 0)
			{
				return null;
			}

			// wenn das Differezenergebnis = 0 war, haben beide Geraden den gleichen Versatz 'b'
			// in diesem Fall liegt der Schnittpunkt bei x = 0
			if (diff_b == 0)
			{
				x = 0;
				y = this.b;
			}
			else
			{
				x = diff_b / diff_m;
				y = Fx_double(x);
			}

			return new CPunkt(x, y);
		}
		/// <summary>
		/// Berechnet den Schnittpunkt zwischen aktueller Gerade (this) und Referenzkreis
		/// </summary>
		/// <param name="referenzKreis"/>
		/// <returns>ArrayList - CPunkt<br></br>Wenn ArrayList 0 Werte hat - existieren <br></br>            keine Schnittpunkte</returns>
		public ArrayList Kreisschnittpunkt(CKreis referenzKreis)
		{
			ArrayList returnValue = new ArrayList();

			CPunkt cls_temp_punkt;
			CPunkt cls_temp_punkt2;

			double x;
			double y;

			// Shifts the problem so the circle centre is the origin; y_temp is the line's height
			// above the centre at the centre's x.
			double y_temp = (this.Fx_double(referenzKreis.Mittelpunkt) - referenzKreis.Mittelpunkt.y_double);
			
			double y_temp_sqrt = y_temp * y_temp;

			double m_mod_1_sqrt = 1 + this.m * this.m;

			double radius = referenzKreis.Radius_double;
			double radius_sqrt = radius * radius;

			// Discriminant r²(1+m²) - d²: negative means no hit, zero a tangent point, positive
			// two points. E.g. m=0.0001 almost flat, centre on the line, r=10 gives temp about 100
			// and points about 10 left and right of the centre.
			double temp = radius_sqrt * m_mod_1_sqrt - y_temp_sqrt;


			// Exact equality on doubles, so a tangent case is often reported as two nearly equal
			// points or none.
			if (temp == 0)
			{
				x = (- ((this.m) * y_temp))/m_mod_1_sqrt;
				y = (y_temp)/m_mod_1_sqrt;

				cls_temp_punkt = new CPunkt(x + referenzKreis.Mittelpunkt.x_double, y + referenzKreis.Mittelpunkt.y_double);

				returnValue.Add(cls_temp_punkt);
			}
			else if(temp > 0)
			{
				temp = System.Math.Sqrt(temp);
			
				x = (- ((this.m) * y_temp + temp))/m_mod_1_sqrt;
				y = ((y_temp) - this.m * temp)/m_mod_1_sqrt;

				cls_temp_punkt = new CPunkt(x + referenzKreis.Mittelpunkt.x_double, y + referenzKreis.Mittelpunkt.y_double);

				x = (- ((this.m) * y_temp - temp))/m_mod_1_sqrt;
				y = ((y_temp) + this.m * temp)/m_mod_1_sqrt;

				cls_temp_punkt2 = new CPunkt(x + referenzKreis.Mittelpunkt.x_double, y + referenzKreis.Mittelpunkt.y_double);
			
				returnValue.Add(cls_temp_punkt);
				returnValue.Add(cls_temp_punkt2);
			}
			
			// Empty list when the line misses the circle.
			return returnValue;
		}

		/// <summary>
		/// Setzt den Endpunkt der Geraden neu.
		/// </summary>
		/// <param name="x">X-Wert</param>
		/// <param name="y">Y-wert</param>
		public void Endpunkt(int x, int y)
		{
			// Changes the shared end point object in place, so any other holder of that CPunkt
			// sees the new values too.
			cls_ende_punkt.x = x;
			cls_ende_punkt.y = y;

			setGerade();
		}
		/// <summary>
		/// Setzt den Endpunkt der Geraden neu.
		/// </summary>
		/// <param name="x">X-Wert</param>
		/// <param name="y">Y-wert</param>
		public void Endpunkt(double x, double y)
		{
			cls_ende_punkt.x_double = x;
			cls_ende_punkt.y_double = y;

			setGerade();
		}
		/// <summary>
		/// Setzt den Endpunkt der Geraden neu.
		/// </summary>
		/// <param name="endpunkt"><see cref="CPunkt">Referenz auf CPunkt.</see> </param>
		public void Endpunkt(CPunkt endpunkt)
		{
			// Stores the caller's reference; later changes to that point do not update m and b
			// until a setter is called again.
			cls_ende_punkt = endpunkt;

			setGerade();
		}
		/// <summary>
		/// Setzt den Endpunkt der Geraden neu.
		/// </summary>
		/// <param name="startpunkt"><see cref="CPunkt">Referenz auf CPunkt.</see> </param>
		/// <param name="endpunkt"><see cref="CPunkt">Referenz auf CPunkt.</see> </param>
		public void Endpunkt(CPunkt startpunkt, CPunkt endpunkt)
		{
			cls_start_punkt = startpunkt;
			cls_ende_punkt = endpunkt;

			setGerade();
		}




		#region public Eigenschaften bzw. Methoden

		/// <summary><b>'2. Einheitskoordinate'</b> der formalen Formel 'a * x + b'.<br></br>'Steigung'</summary>
		public double m
		{
			// cls_m is already trimmed on every assignment, so this returns the stored slope.
			get {return Trim_M(cls_m);} 
			set {setGerade(value);} 
		}

		/// <summary><b>Steigungswert der senkrechten Gerade.</b>  Formel '-(1/m)'.<br></br><see cref="m"></see></summary>
		public double m_senkrechte
		{
			get
			{
				double this_m = Trim_M(cls_m);

				// Perpendicular slope; since |m| >= 0.0001 the result is at most 10000 in
				// magnitude and never infinite.
				this_m = -(1/this_m); 

				return this_m;
			} 
		}

		/// <summary><b>'3. Einheitskoordinate'</b> der formalen Formel 'a * x + b'.<br>'Versatz'</br></summary>
		public double b 
		{
			get {return cls_b;} 
			set 
			{
				// Moving b shifts the whole line vertically; both end points move by the same
				// amount so they stay on the line.
				double diff = cls_b - value;

				cls_b = value;

				cls_start_punkt.y_double = cls_start_punkt.y_double - diff;
				cls_ende_punkt.y_double = cls_ende_punkt.y_double - diff;
			} 
		}

		
		public override string ToString()
		{
			return string.Format("m={0:#.000} b={1:#.0}", m, b);
		}


		#endregion
	}
}

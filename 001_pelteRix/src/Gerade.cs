using System;

namespace pelteRix
{
	/// <summary>
	/// Line through two points, stored as y = m*x + b, with special cases for lines along an axis.
	/// </summary>
	public class Gerade
	{
		// ---------------------------------------------------------------------------------------------
		//		Constructor(s)
		// ---------------------------------------------------------------------------------------------
        // ------------------------------------------------------------------------
        /* -----------------------------------------------------------------------------
		 * Funktion:	Definition einer Geraden
		 * ---------------------------------------------------------------------------*/
        public Gerade(Punkt punkt1, Punkt punkt2)
		{
			cls_startPoint = new Punkt( punkt1.x_dbl, punkt1.y_dbl );
			cls_endPoint = new Punkt( punkt2.x_dbl, punkt2.y_dbl );
			init_Gerade();
		}
        // ------------------------------------------------------------------------
        /* -----------------------------------------------------------------------------
		 * Funktion:	Definition einer Geraden
		 * ---------------------------------------------------------------------------*/
        public Gerade(Punkt_new punkt1, Punkt_new punkt2)
		{
			double x_punkt1, y_punkt1;
			double x_punkt2, y_punkt2;
			x_punkt1 = punkt1.x;
			y_punkt1 = punkt1.y;
			x_punkt2 = punkt2.x;
			y_punkt2 = punkt2.y;
			cls_startPoint = new Punkt( punkt1.x_dbl, punkt1.y_dbl );
			cls_endPoint = new Punkt( punkt2.x_dbl, punkt2.y_dbl );
			cls_dx = x_punkt2 - x_punkt1;
			cls_dy = y_punkt2 - y_punkt1;
			// parallele_X_Achse is set when dy is 0 and parallele_Y_Achse when dx is 0; y() and
			// x() return the stored cls_fxy in those cases. m stays 0, and b is the height of a
			// line along the x axis.
			this.parallele_X_Achse = (cls_dy == 0);
			this.parallele_Y_Achse = (cls_dx == 0);
			if( this.parallele_X_Achse )
			{
				cls_b = cls_fxy = y_punkt2;
				return;
			}
			if(this.parallele_Y_Achse )
			{
				cls_fxy = x_punkt2;
				return;
			}

			cls_m = cls_dy / cls_dx;
			cls_b = y_punkt2 - ( cls_m * x_punkt2 );
		}
        // ------------------------------------------------------------------------
        /* -----------------------------------------------------------------------------
		 * Funktion:	Init einer Geraden
		 * ---------------------------------------------------------------------------*/
        private void init_Gerade()
		{
			double x_punkt1, y_punkt1;
			double x_punkt2, y_punkt2;
			x_punkt1 = cls_startPoint.x_dbl;
			y_punkt1 = cls_startPoint.y_dbl;
			x_punkt2 = cls_endPoint.x_dbl;
			y_punkt2 = cls_endPoint.y_dbl;
			this.cls_dx = x_punkt2 - x_punkt1;
			this.cls_dy = y_punkt2 - y_punkt1;
			this.parallele_X_Achse = ( cls_dy == 0 );
			this.parallele_Y_Achse = ( cls_dx == 0 );
			if( this.parallele_X_Achse )
			{
				cls_b = cls_fxy = y_punkt2;
				return;
			}
			if(this.parallele_Y_Achse )
			{
				cls_fxy = x_punkt2;
				return;
			}

			this.cls_m = this.cls_dy / this.cls_dx;
			this.cls_b = y_punkt2 - ( this.cls_m * x_punkt2 );
		}

        // ------------------------------------------------------------------------
        /* -----------------------------------------------------------------------------
		 * Funktion:	schneidet_Kreis( kreis ) 
		 *				Prueft, ob eine Gerade einen Kreis schneidet
		 * ---------------------------------------------------------------------------*/
        public double schneidet_Kreis( Kreis kreis )
		{
			// Returns the discriminant: negative means no contact, 0 a tangent, positive a
			// crossing.
			return Diskriminante( this, kreis );
		}

        // ------------------------------------------------------------------------
        /* -----------------------------------------------------------------------------
		 * Funktion:	Schnittpunkte_Gerade_mit_Kreis(a, b, c, d, e)
		 *				Ermittlung des Schnittpunktes einer Geraden
		 *				und eines Kreises
		 * ---------------------------------------------------------------------------*/
        public static Punkt[] Schnittpunkte_Gerade_mit_Kreis(Gerade gerade, Kreis kreis)
		{
			double fxa, fxab, h2, ebene, h1, dis, x1, x2, y1, y2;
			Punkt[] result = null;

			// Berechnung der Konstanten fxa, fxab, h2, ebene, h1, koef
			fxa = ( gerade.y( kreis.mittelpunkt.x_dbl ) - kreis.mittelpunkt.y_dbl);
			fxab = fxa * fxa;
			ebene = 1 + ( gerade.m * gerade.m );
			h2 = kreis.radius*kreis.radius*ebene;
			dis = h2 - fxab;				// Diskriminante
			
			if( dis<0 )						// Widerspruch, keine Nullstelle 
				return null;

			if( dis==0 )
			{
				// eine Nullstelle
				y1 = fxa / ebene;
				x1 = -( gerade.m * y1 );

				x1 += kreis.mittelpunkt.x_dbl;
				y1 += kreis.mittelpunkt.y_dbl;

				result = new Punkt[1];
				result[0] = new Punkt( x1, y1 );
				return result;
			}

			// Diskriminante hat eine Wurzel 
			h1=Math.Sqrt(dis);
			x1 = ( -( gerade.m * fxa ) + h1 ) / ebene;
			y1 = (   ( fxa + ( gerade.m * h1 ) ) ) / ebene;
			x2 = ( -( gerade.m * fxa ) - h1 ) / ebene;
			y2 = (   ( fxa - ( gerade.m * h1 ) ) ) / ebene;

			x1 += kreis.mittelpunkt.x_dbl;
			y1 += kreis.mittelpunkt.y_dbl;
			x2 += kreis.mittelpunkt.x_dbl;
			y2 += kreis.mittelpunkt.y_dbl;
			result = new Punkt[2];
			result[0] = new Punkt( x1, y1 );
			result[1] = new Punkt( x2, y2 );

			return result;
		}

        // ------------------------------------------------------------------------
        /* -----------------------------------------------------------------------------
		 * Funktion:	Punkt_verlaengert_Gerade( point )
		 * Pruefung, ob der Punkt im 
		 * verlaengerten Bereich der Gerade liegt
		 * --------------------------------------------------------------------------- */
        public bool Punkt_verlaengert_Gerade(Punkt point)
		{
			bool result;
			double deltaPointx = point.x_dbl - this.cls_endPoint.x_dbl;
			double deltaPointy = point.y_dbl - this.cls_endPoint.y_dbl;
			// True when the point lies beyond the end point in the line's direction on both axes.
			result = deltaPointx * this.cls_dx >= 0 && deltaPointy * this.cls_dy >= 0;
			return result;
		}
        /* -----------------------------------------------------------------------------
		 * Funktion:	Punkt_auf_Gerade( point )
		 * Pruefung, ob der Punkt im 
		 * Bereich der Gerade liegt
		 * --------------------------------------------------------------------------- */
        public bool Punkt_auf_Gerade(Punkt point)
		{
			bool result;
			double deltaPointx = point.x_dbl - this.cls_startPoint.x_dbl;
			double deltaPointy = point.y_dbl - this.cls_startPoint.y_dbl;
			// True when the point lies on the start side in the direction of the line on both
			// axes; it does not test distance to the line.
			result = (deltaPointx * this.cls_dx >= 0) && (deltaPointy * this.cls_dy >= 0);
			return result;
		}
        /* -----------------------------------------------------------------------------
		 * Funktion:	schneidet_Gerade( gerade ) 
		 *			Prueft, ob eine Gerade, unendlich
		 *			eine weitere Gerade schneidet
		 * --------------------------------------------------------------------------- */
        public Punkt schneidet_Gerade(Gerade gerade)
		{
			return schneidet_Gerade( gerade, 0, 0 );
		}
        /* -----------------------------------------------------------------------------
		 * Funktion:	schneidet_Gerade( gerade ) 
		 *			Prueft, ob eine Gerade, unendlich
		 *			eine weitere Gerade schneidet
		 * --------------------------------------------------------------------------- */
        public Punkt schneidet_Gerade(Gerade gerade, int x_max, int y_max)
		{
			Punkt result;
			double nmzaehler, nmnenner, x, y;
			// A line along the y axis has no m; it meets any other line at its x.
			nmzaehler = this.cls_b - gerade.b;
			nmnenner = gerade.m - this.cls_m;
			if( senkrecht != gerade.senkrecht )
				x = senkrecht ? this.cls_fxy : gerade.cls_fxy;
			// Parallel lines have equal slopes and no single crossing, so null is returned.
			else if( nmnenner == 0 )
				return null;
			else
				x = nmzaehler / nmnenner;		// Schnittpunkte der Geraden
			y = senkrecht ? gerade.y( x ) : this.y( x );
			// Bounds are only checked when both limits are non-zero; the overload without limits
			// never filters.
			if( x_max != 0 && y_max != 0 )
			{
				if( x < 0 || y < 0 || x > x_max || y > y_max )
					return null;
			}
			
			result = new Punkt( x, y );
			return result;
		}

        // ------------------------------------------------------------------------
        /* -----------------------------------------------------------------------------
		 * Funktion:	Diskriminante( gerade, kreis ) 
		 *				Pruefung nach Schnittpunkt von Gerade und Kreis
		 *					negativ : Widerspruch, kein Schnittpunkt
		 *					0		: Tangente
		 *					positiv	: Schnittgerade
		 * ---------------------------------------------------------------------------*/
        public static double Diskriminante( Gerade gerade, Kreis kreis )
		{
			// A line along the y axis has m 0; its gap to the centre is taken along x.
			double fxa = gerade.senkrecht ? gerade.cls_fxy - kreis.mittelpunkt.x_dbl
				: ( gerade.y( kreis.mittelpunkt.x_dbl ) - kreis.mittelpunkt.y_dbl );
			double fxab = fxa * fxa;
			double ebene = 1 + ( gerade.m * gerade.m );
			// For y = m*x + b and a circle of radius r, the line meets the circle when r²(1+m²) -
			// (m*cx + b - cy)² is at least 0.
			double rr = kreis.radius * kreis.radius;
			double h2 = rr * ebene;
			double result = h2 - fxab;			// Diskriminante
			return result;
		}
        /* -----------------------------------------------------------------------------
		 * Funktion:	X( y )
		 *				ermittelt X-Wert einer Geraden in Abhaengigkeit
		 *				vom definierten Y-Wert
		 * ---------------------------------------------------------------------------*/
        public double x( int y )
		{
			return x( (double)y );
		}
        /* -----------------------------------------------------------------------------
		 * Funktion:	X( y )
		 *				ermittelt X-Wert einer Geraden in Abhaengigkeit
		 *				vom definierten Y-Wert
		 * ---------------------------------------------------------------------------*/
        public double x( double y )
		{
			if( this.parallele_Y_Achse )
				return cls_fxy;

			// y = m * x + delta_b
			double result = ( y - this.cls_b ) / this.cls_m ;	// x = ( y - b ) / m;
			return result;
		}
        /* -----------------------------------------------------------------------------
		 * Funktion:	Y( x )
		 *				ermittelt Y-Wert einer Geraden in Abhaengigkeit
		 *				vom definierten X-Wert
		 * ---------------------------------------------------------------------------*/
        public double y( int x )
		{
			return y( (double)x );
		}
        /* -----------------------------------------------------------------------------
		 * Funktion:	Y( differenz_ab_Y-Achse )
		 *				ermittelt Y-Wert einer Geraden in Abhaengigkeit
		 *				vom definierten Abstand zur Y-Achse
		 * ---------------------------------------------------------------------------*/
        public double y( double x )
		{
			if( this.parallele_X_Achse)
				return cls_fxy;

			// y = m * x + delta_b
			double result = ( x * this.cls_m ) + this.cls_b;
			return result;
		}

        // ---------------------------------------------------------------------------------------------
        //		Eigenschaften
        // ---------------------------------------------------------------------------------------------
        // ------------------------------------------------------------------------
        public double m { get { return cls_m; } }		// Wert der Steigung der Geraden
        // ------------------------------------------------------------------------
        public double b { get { return cls_b; } }		// Y.Schnittpunktposition
        // ------------------------------------------------------------------------
        public double dx{ get { return cls_dx; } }
        // ------------------------------------------------------------------------
        public double dy{ get { return cls_dy; } }
        // ------------------------------------------------------------------------
        private bool senkrecht { get { return parallele_Y_Achse && !parallele_X_Achse; } }	// entlang der y-Achse (dx 0, dy nicht 0)

        // ------------------------------------------------------------------------
        /* -----------------------------------------------------------------------------
		 * Attribute
		 * ------------------------------------------------------------------------------ */
        private double cls_m;				// Steigung der Geraden
		private double cls_b;				// Y-Achsenschnittstelle
		private double cls_fxy;				
		private double cls_dx;
		private double cls_dy;
		private Punkt cls_startPoint;
		private Punkt cls_endPoint;
		private bool parallele_X_Achse;
		private bool parallele_Y_Achse;
	}
}

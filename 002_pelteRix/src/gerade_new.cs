namespace pelteRix {
	using System;

	/// <summary>
	/// Line through two points kept as y = m*x + b, with flags for axis-parallel cases.
	/// </summary>
	public class Gerade_new {
		private double cls_m;
		private double cls_b;
		private double cls_fxy;
		private double cls_dx;
		private double cls_dy;
		private bool parallele_X_Achse;
		private bool parallele_Y_Achse;
		private DIRECTION direction = DIRECTION.UNKNOWN;
		private Punkt_new cls_startPoint;
		private Punkt_new cls_endPoint;


		public Gerade_new(int start_x, int start_y, int end_x, int end_y) {
			cls_startPoint = new Punkt_new(start_x, start_y);
			cls_endPoint = new Punkt_new(end_x, end_y);
			Set(cls_startPoint, cls_endPoint);
		}

		public Gerade_new(Punkt_new start_punkt,Punkt_new end_punkt) {
			cls_startPoint = new Punkt_new(start_punkt.x, start_punkt.y);
			cls_endPoint = new Punkt_new(end_punkt.x, end_punkt.y);
			Set(cls_startPoint, cls_endPoint);
		}

		public void Set(int start_x, int start_y, int end_x, int end_y) {
			Set((double)start_x, (double)start_y, (double)end_x, (double)end_y);
		}

		public void Set(Punkt_new start_punkt, Punkt_new end_punkt) {
			double start_x = start_punkt.x_dbl;
			double start_y = start_punkt.y_dbl;
			double end_x = end_punkt.x_dbl;
			double end_y = end_punkt.y_dbl;
			Set(start_x, start_y, end_x, end_y);
		}

		public void Set(double start_x, double start_y, double end_x, double end_y) {
			cls_dx = end_x - start_x;
			cls_dy = end_y - start_y;
			// Identical points set both flags, and the horizontal branch wins. For a vertical
			// line, m and b are NaN and cls_fxy holds x; for a horizontal line, m is 0 and cls_fxy
			// holds y.
			parallele_X_Achse = cls_dy == 0;
			parallele_Y_Achse = cls_dx == 0;
			if (parallele_X_Achse) {
				cls_m = 0;
				cls_b = end_y;
				cls_fxy = end_y;
			} else if (parallele_Y_Achse) {
				cls_m = double.NaN;
				cls_b = double.NaN;
				cls_fxy = end_x;
			} else {
				cls_m = cls_dy / cls_dx;		// Steigung m
				cls_b = end_y - (cls_m * end_x);
			}
		}

		/// <summary>
		/// Tests the infinite line, not the segment: a result of 0 or more means it meets the
		/// circle.
		/// </summary>
		public double schneidet_Kreis(Kreis kreis) {
			return Diskriminante(this, kreis);
		}

		/// <summary>
		/// Returns null with no contact, one point when tangent and two points otherwise, all
		/// shifted back by the circle centre.
		/// </summary>
		public static Punkt[] Schnittpunkte_Gerade_mit_Kreis(Gerade_new gerade, Kreis kreis) {
			double yDiff, ydsquare, factor, ddsquare, disrimi;
			Punkt[] points=null;
			yDiff = gerade.y(kreis.mittelpunkt.x_dbl) - kreis.mittelpunkt.y_dbl;
			ydsquare = yDiff * yDiff;
			// Distance from centre to line is |yDiff|/sqrt(1+m²), so contact needs r²(1+m²) ≥
			// yDiff². E.g. m=0, yDiff=3, r=5 gives 25-9 = 16.
			factor = 1 + (gerade.m * gerade.m);
			ddsquare = kreis.radius * kreis.radius * factor;
			disrimi = ddsquare - ydsquare;
			if (disrimi < 0) return null;
			if (disrimi == 0) {
				// gerade tangiert den Kreis eh nur, also kein Schnittpunkt sondern nur Tangierpunkt
				double xtpunkt, ytpunkt;
				ytpunkt = yDiff / factor;
				xtpunkt = -gerade.m * ytpunkt;
				xtpunkt = xtpunkt + kreis.mittelpunkt.x_dbl;
				ytpunkt = ytpunkt + kreis.mittelpunkt.y_dbl;
				points = new Punkt[1];
				points[0] = new Punkt(xtpunkt, ytpunkt);
			} else {
				double dr = Math.Sqrt(disrimi);
				double x1, y1, x2, y2;
				x1 = ((-gerade.m) * yDiff + dr) / factor;
				y1 = (yDiff + (gerade.m * dr)) / factor;
				x2 = ((-gerade.m) * yDiff - dr) / factor;
				y2 = (yDiff - (gerade.m * dr)) / factor;
				x1 = x1 + kreis.mittelpunkt.x_dbl;
				y1 = y1 + kreis.mittelpunkt.y_dbl;
				x2 = x2 + kreis.mittelpunkt.x_dbl;
				y2 = y2 + kreis.mittelpunkt.y_dbl;
				points = new Punkt[2];
				points[0] = new Punkt(x1, y1);
				points[1] = new Punkt(x2, y2);
			}
			return points;
		}

		/// <summary>
		/// Per-axis sign test that the point lies beyond the end point in the direction of travel;
		/// an axis with zero delta always passes.
		/// </summary>
		public bool Punkt_verlaengert_Gerade(Punkt point) {
			bool result;
			double v = point.x_dbl - cls_endPoint.x_dbl;
			double u = point.y_dbl - cls_endPoint.y_dbl;
			result = v * cls_dx >= 0 && u * cls_dy >= 0;
			return result;
		}

		/// <summary>
		/// Same test, measured from the start point, and reversed from the end point: the point
		/// must lie between start and end.
		/// </summary>
		public bool Punkt_auf_Gerade(Punkt point) {
			bool result;
			double v = point.x_dbl - cls_startPoint.x_dbl;
			double u = point.y_dbl - cls_startPoint.y_dbl;
			result = v * cls_dx >= 0 && u * cls_dy >= 0
				&& (point.x_dbl - cls_endPoint.x_dbl) * cls_dx <= 0 && (point.y_dbl - cls_endPoint.y_dbl) * cls_dy <= 0;
			return result;
		}

		public Punkt_new schneidet_Gerade(Gerade_new gerade) {
			double px, py;
			double b = cls_b - gerade.b;
			double m = gerade.m - cls_m;
			// A vertical line has m NaN: two of them are parallel, one meets the other line at its x.
			if (m == 0 || double.IsNaN(cls_m) && double.IsNaN(gerade.m)) return null;
			px = double.IsNaN(cls_m) ? cls_fxy : double.IsNaN(gerade.m) ? gerade.cls_fxy : b / m;
			py = double.IsNaN(cls_m) ? gerade.y(px) : y(px);
			return new Punkt_new(px, py);
		}

		public Punkt_new schneidet_Gerade(Gerade_new gerade, int x_max, int y_max) {
			Punkt_new p;
			double px = 0d, py = 0d;
			// Equal slopes mean parallel lines; so do two vertical lines, whose m is NaN.
			if (gerade.m == cls_m || double.IsNaN(gerade.m) && double.IsNaN(cls_m)) return null;
			// Equal intercepts mean the lines cross at x = 0.
			if (cls_b == gerade.b) {
				// fall bzw. fast(gg Rundungsungenauigkeit!) Mittelpunkt Das entspricht dem Kreismittelpunkt liegt auf Gerade
				px = 0;
				py = cls_b;
			}else if (parallele_X_Achse || parallele_Y_Achse || gerade.parallele_X_Achse || gerade.parallele_Y_Achse) {
				if (parallele_X_Achse && gerade.parallele_Y_Achse) {
					// die beiden Geraden haben jeweils 1 Koordinate gemeinsam
					px = gerade.cls_startPoint.x_dbl;
					py = cls_startPoint.y_dbl;
				} else if (parallele_Y_Achse && gerade.parallele_X_Achse) {
					px = cls_startPoint.x_dbl;
					py = gerade.cls_startPoint.y_dbl;
				} else if (parallele_X_Achse) {
					py = cls_startPoint.y_dbl;
					px = gerade.x(py);
				} else if (parallele_Y_Achse) {
					px = cls_startPoint.x_dbl;
					py = gerade.y(px);
				} else if (gerade.parallele_X_Achse) {
					py = gerade.cls_startPoint.y_dbl;
					px = x(py);
				} else if (gerade.parallele_Y_Achse) {
					px = gerade.cls_startPoint.x_dbl;
					py = y(px);
				}
			} else {
				double b1 = cls_b - gerade.b;
				double m1 = gerade.m - cls_m;
				px = b1 / m1;
				py = y(px);
			}
			// Bounds apply only when both limits are nonzero; points outside 0..x_max by 0..y_max
			// give null.
			if (x_max != 0 && y_max != 0) {
				if (px < 0 || py < 0 || px > x_max || py > y_max) return null;
			}
			p = new Punkt_new(px, py);
			return p;
		}

		public static double Diskriminante(Gerade_new gerade, Kreis kreis) {
			// A vertical line (m NaN) meets the circle where its x lies within the radius.
			if (double.IsNaN(gerade.m)) {
				double xDelta = gerade.cls_fxy - kreis.mittelpunkt.x_dbl;
				return kreis.radius * kreis.radius - xDelta * xDelta;
			}
			double yDiff = gerade.y(kreis.mittelpunkt.x_dbl) - kreis.mittelpunkt.y_dbl;
			double ydsquare = yDiff * yDiff;
			double factor = 1 + (gerade.m * gerade.m);
			double ddsquare = kreis.radius * kreis.radius;
			double dds = ddsquare * factor;
			double diskri = dds - ydsquare;
			return diskri;
		}

		public double x(int y) {
			return x((double)y);
		}

		/// <summary>
		/// Inverse of y(x); for a vertical line it returns its x, and for a horizontal line NaN.
		/// </summary>
		public double x(double y) {
			if (parallele_Y_Achse) return cls_fxy;      // Gerade ist parallele Y_Achse am Wert lässt sich die Methode erkennen
			if (parallele_X_Achse) return double.NaN;	// normalerweise 0 bei X_Ache anstatt geht das NaN-Flag ein
			double v = (y - cls_b) / cls_m;		// y/m-b	
			return v;
		}

		public double y(int x) {
			return y((double)x);
		}

		public double y(double x) {
			if (parallele_X_Achse) return cls_fxy;      // Gerade ist parallele an X_Achse am Wert lässt sich die Methode erkennen
			if (parallele_Y_Achse) return double.NaN;   // normalerweise 0 bei Y_Ache anstatt geht das NaN-Flag ein
			double v = (x * cls_m) + cls_b;	// x*m+b
            return v;
		}

		public double m {
			get { return cls_m; }
		}

		public double b {
			get { return cls_b; }
		}

		public double dx {
			get { return cls_dx; }
		}

		public double dy {
			get { return cls_dy; }
		}
	}
}

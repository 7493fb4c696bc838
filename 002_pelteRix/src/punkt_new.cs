/*
 * A 2D point that keeps integer and double coordinates side by side. The double constructor
 * truncates the integers. The int constructor, both Set methods and Move rewrite the doubles from
 * the integers, which drops any fraction. The Distance methods use the integer coordinates only.
 */
namespace pelteRix {
	using System;

	public class Punkt_new {
		private int cls_x;
		private int cls_y;
		private int frameNumber;
		private double cls_x_dbl;
		private double cls_y_dbl;



		/// <summary>
		/// The cast truncates toward zero, so 3.9 stores 3 and -2.7 stores -2, while x_dbl and
		/// y_dbl keep 3.9 and -2.7.
		/// </summary>
		public Punkt_new(double x, double y) {
			cls_x = (int)x;
			cls_y = (int)y;
			cls_x_dbl = x;
			cls_y_dbl = y;
		}

		public Punkt_new(int x, int y) {
			cls_x = x;
			cls_y = y;
			cls_x_dbl = x;
			cls_y_dbl = y;
		}

		public double Distance(Punkt point) {
			double dx = point.x_int - x;
			double dy = point.y_int - y;
			return Math.Sqrt((dx * dx) + (dy * dy));
		}

		public double Distance(Punkt_new point) {
			double dx = point.x - x;
			double dy = point.y - y;
			return Math.Sqrt((dx * dx) + (dy * dy));
		}

		public double Distance() {
			double dx = x;
			double dy = y;
			return Math.Sqrt((dx * dx) + (dy * dy));
		}

		public double delta_x(Punkt_new Bezugspunkt) {
			return cls_x_dbl - Bezugspunkt.x_dbl;
		}

		public double delta_y(Punkt_new Bezugspunkt) {
			return cls_y_dbl - Bezugspunkt.y_dbl;
		}

		/// <summary>
		/// point_last must be updated before the fields change, or it would receive the new
		/// position.
		/// </summary>
		public void Set(int new_x,int new_y, ref Punkt_new point_last) {
			point_last.Set(x, y);
			cls_x = new_x;
			cls_y = new_y;
			cls_x_dbl = cls_x;
			cls_y_dbl = cls_y;
		}

		public void Set(int x, int y) {
			cls_x = x;
			cls_y = y;
			cls_x_dbl = cls_x;
			cls_y_dbl = cls_y;
		}

		public void CopyToPoint(Punkt_new point) {
			point.Set(x, y);
		}

		public void Move(int dx, int dy) {
			cls_x += dx;
			cls_y += dy;
			cls_x_dbl = cls_x;
			cls_y_dbl = cls_y;
		}

		public int x {
			get { return cls_x; }
		}

		public int y {
			get { return cls_y; }
		}

		public double x_dbl {
			get { return cls_x_dbl; }
		}

		public double y_dbl {
			get { return cls_y_dbl; }
		}
	}
}

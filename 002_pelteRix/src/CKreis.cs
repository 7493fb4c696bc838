/*
 * Plain circle with an integer radius around a CPunkt, which is kept by reference; it serves as a
 * hit zone and in line intersections.
 */
namespace pelteRix
{
	public class CKreis
	{
		private CPunkt cls_mittelpunkt;
		private int cls_radius;


		#region Constructors 
		public CKreis(CPunkt mittelpunkt, int radius)
		{
			cls_radius = radius;
			cls_mittelpunkt = mittelpunkt;
		}

		public CKreis(int x_koordinate, int y_koordinate, int radius)
		{
			cls_radius = radius;
			cls_mittelpunkt = new CPunkt(x_koordinate, y_koordinate);
		}

		public CKreis(double x_koordinate, double y_koordinate, int radius)
		{
			cls_radius = radius;
			cls_mittelpunkt = new CPunkt(x_koordinate, y_koordinate);
		}
		#endregion // #region


		#region Public Properties

		public CPunkt Mittelpunkt
		{
			get
			{
				return cls_mittelpunkt;
			}
		}

		public int Radius
		{
			get
			{
				return cls_radius;
			}
			set
			{
				cls_radius = value;
			}
		}

		public double Radius_double
		{
			get
			{
				return cls_radius;
			}
			// Fractional radii are truncated: 20.9 becomes 20.
			set
			{
				cls_radius = (int)value;
			}
		}
		#endregion // #region
	}

}

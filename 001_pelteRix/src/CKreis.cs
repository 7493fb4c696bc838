namespace pelteRix
{
	/// <summary>
	/// Summary description for CKreis.
	/// </summary>
	public class CKreis
	{
		private CPunkt cls_mittelpunkt;
		/// <summary>
		/// Radius is held as an int, so fractional radii are lost.
		/// </summary>
		private int cls_radius;

		/// <summary>
		/// Variable Instanzierung des Kreises mit MP als Punkt und Radius.
		/// </summary>
		/// <param name="mittelpunkt"><see cref="CPunkt">Refenz auf CPunkt.</see></param>
		/// <param name="radius">Radius des Kreises.</param>
		public CKreis(CPunkt mittelpunkt, int radius)
		{
			// Keeps the caller's point reference, so moving that point moves the circle centre.
			cls_radius = radius;
			cls_mittelpunkt = mittelpunkt;
		}
		/// <summary>
		/// Variable Instanzierung des Kreises MP als X,Y und Radius.
		/// </summary>
		/// <param name="x_koordinate">X-Koordinate.</param>
		/// <param name="y_koordinate">Y-Koordinate.</param>
		/// <param name="radius">Radius.</param>
		public CKreis(int x_koordinate, int y_koordinate, int radius)
		{
			cls_radius = radius;
			cls_mittelpunkt = new CPunkt(x_koordinate, y_koordinate);
		}
		/// <summary>
		/// Variable Instanzierung des Kreises MP als X,Y und Radius.
		/// </summary>
		/// <param name="x_koordinate">X-Koordinate.</param>
		/// <param name="y_koordinate">Y-Koordinate.</param>
		/// <param name="radius">Radius.</param>
		public CKreis(double x_koordinate, double y_koordinate, int radius)
		{
			cls_radius = radius;
			cls_mittelpunkt = new CPunkt(x_koordinate, y_koordinate);
		}
		

		#region public Eigenschaften bzw. Methoden.

		/// <summary>Mittelpunkt des Kreises.</summary>
		public CPunkt Mittelpunkt 
		{
			get {return cls_mittelpunkt;}
		} 

		/// <summary>Radius des Kreises.</summary>
		public int Radius
		{
			get {return cls_radius;} 
			set {cls_radius = value;} 
		} 						
		/// <summary>Radius des Kreises.</summary>
		public double Radius_double
		{
			get {return cls_radius;} 
			// Truncates toward zero, so 4.9 is stored as 4 and read back as 4.0.
			set {cls_radius = (int)value;} 
		}	
		#endregion
	}
}

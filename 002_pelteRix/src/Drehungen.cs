namespace pelteRix
{
	/// <summary>
	/// Drehungen
	/// Schiff = 0,0
	/// dx = delta x
	/// dy = delta y
	/// </summary>
	public class Drehungen
	{
		public int dx;
		public int dy;
		public int Nummer;
		public double m_Drehung;	// Steigung
		public double Winkel;		// Drehung auf Bezug zur SchiffsNase bzw globalem Nullwinkel

		private int tmp_x1, tmp_y1, tmp_x2, tmp_y2;
		private Gerade_new cls_G1_Drehung = null;
		private Gerade_new cls_G2_Drehung = null;
		private Gerade_new cls_G1 = null;
		private Gerade_new cls_G2 = null;
		public Gerade_new G1_Drehung
		{
			get {return cls_G1_Drehung;}
			set {cls_G1_Drehung = value;}
		}
		public Gerade_new G2_Drehung
		{
			get {return cls_G2_Drehung;}
			set {cls_G2_Drehung = value;}
		}
		/// <summary>
		/// G1 and G2 are recomputed from the current ship position on every read and reuse one
		/// instance each, so a kept reference changes on the next read. G1_Drehung and G2_Drehung
		/// must be set before reading.
		/// </summary>
		public Gerade_new G1
		{
			get 
			{	// Start am Schiff --> Ende delta x,y bezogen auf Schiff
				// verschiebt damit auch die Peillinie
				tmp_x1 = TargetData.shipPosition.x_int;
				tmp_y1 = TargetData.shipPosition.y_int;
				// The delta is truncated to int before it is added, e.g. 12.9 becomes 12.
				tmp_x2 = tmp_x1 + (int)this.G1_Drehung.dx;
				tmp_y2 = tmp_y1 + (int)this.G1_Drehung.dy;
				if(cls_G1 == null)
				{
					cls_G1 = new Gerade_new(tmp_x1, tmp_y1, tmp_x2, tmp_y2);
				}
				else
				{
					cls_G1.Set(tmp_x1, tmp_y1, tmp_x2, tmp_y2);
				}
				return cls_G1;
			}
		}
		public Gerade_new G2
		{
			get 
			{	// Start am Schiff --> Ende delta x,y bezogen auf Schiff
				// verschiebt damit auch die Peillinie
				tmp_x1 = TargetData.shipPosition.x_int;
				tmp_y1 = TargetData.shipPosition.y_int;
				tmp_x2 = tmp_x1 + (int)this.G2_Drehung.dx;
				tmp_y2 = tmp_y1 + (int)this.G2_Drehung.dy;
				if(cls_G2 == null)
				{
					cls_G2 = new Gerade_new(tmp_x1, tmp_y1, tmp_x2, tmp_y2);
				}
				else
				{
					cls_G2.Set(tmp_x1, tmp_y1, tmp_x2, tmp_y2);
				}
				return cls_G2;
			}
		}
	public Drehungen(){}
	}
}

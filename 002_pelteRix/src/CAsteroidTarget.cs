namespace pelteRix
{
	public class CAsteroidTarget
	{
		public CPunkt P1;
		public CPunkt P4, P5;// Schnittpunkte der Peillinie (Gerade) mit der Spielfeldbegrenzung
		public int frame_P1, distance_P1;
		public int frame_P4, distance_P4;
		public int frame_P5, distance_P5;
		public CDrehung Drehung = null;
		/// <summary>
		/// 1000 starts above any real heading difference, whose magnitude is at most 32.
		/// </summary>
		public int abs_delta_drehung = 1000;
		public CAsteroidTarget(){}
	}
}

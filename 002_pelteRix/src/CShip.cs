/*
 * The player's ship: a fixed radius, its current rotation, and Move, which presses only thrust,
 * never a turn key, once the ship points nearly at a target point.
 */
using System;

namespace pelteRix
{
	public class CShip : CFlugobject
	{
		public static     int   Shipradius = 20;
				 public  CDrehung Drehung;
		public CKreis Shipgebiet 
			{get
			 {return new CKreis(Position, Shipradius);
			 }
			}


		public void Move(ref KeysPacket keys, CPunkt Zielpunkt)
		{
			if (Aktuelleposition == null)
				return;

			double Mittlere_Flugeschwindigkeit = 0;
			int drehgeschwindigkeit = 0;
			double weite =  Aktuelleposition.Entfernung_XY(Zielpunkt);

			if (weite > Shipradius)
			{   CDrehung drehung = CDrehung.getDrehung(Aktuelleposition, Zielpunkt);
				int    rest_drehung = drehung - Drehung;

				// The allowed leftover rotation grows with distance: 400 away gives 5-(20/20+1) =
				// 3, and 25 away gives 0.
				drehgeschwindigkeit = 5 - (int)(20.0 / Math.Sqrt(weite) + 1.0);
				if (drehgeschwindigkeit < 0)
					 drehgeschwindigkeit = 0;


				if (Math.Abs(rest_drehung) <= drehgeschwindigkeit)
				{
					// The target speed is 1 beyond 196, else sqrt(distance)/20, which is 0.5 at
					// 100. Thrust is pressed only while the ship is slower than that.
					if (weite > 196)
						Mittlere_Flugeschwindigkeit = 1;
					else
						Mittlere_Flugeschwindigkeit = Math.Sqrt(weite) / 20.0;
					if (Fluggeschwindigkeit < Mittlere_Flugeschwindigkeit)
					    keys.thrust(true);

				} 
		    } 

		}


	}
}

/*
 * The ship: its heading, a new radius-20 collision circle on each read, and Move, which may press
 * thrust toward a target point.
 */
using System;

namespace pelteRix
{
	public class CShip : CFlugobject
	{
		public CDrehung Drehung;
		public static int Shipradius = 20;	// half edgelength

		public CKreis Shipgebiet
		{
			get
			{
				return new CKreis(this.Position, Shipradius);
			}
		}

		public void Move(ref KeysPacket keys, CPunkt Zielpunkt)
		{
			// Ausgangslage
			if (Aktuelleposition == null)
				return;

			double thrust;
			int Winkeldifferenz = 0;
			double Zielentfernung = Aktuelleposition.Entfernung_XY(Zielpunkt);

			if (Zielentfernung > 20)
			{
				CDrehung ZielDrehung = CDrehung.getDrehung(this.Aktuelleposition, Zielpunkt);

				int Drehungsdifferenz = ZielDrehung - this.Drehung;
				Winkeldifferenz = 5;
				// The allowed heading error shrinks near the target: 100 units gives 5 - 3 = 2
				// steps, and 400 units gives 3.
				Winkeldifferenz -= (int) (20 / (Math.Sqrt(Zielentfernung)) + 1 );

				if (Winkeldifferenz < 0)
					Winkeldifferenz = 0;

				if (Math.Abs(Drehungsdifferenz) <= Winkeldifferenz)
				{
					// The target speed is 0.8 beyond 196 units and scaled below that; for example,
					// 100 units gives 0.4.
					if (Zielentfernung > 196)
						thrust = 0.8;
					else
						thrust = Math.Sqrt(Zielentfernung) / 20.0 * 0.8;

					if (this.Fluggeschwindigkeit < thrust)
						keys.thrust(true);
				}
			}
		}
	}
}

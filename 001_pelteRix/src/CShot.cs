using System;

namespace pelteRix
{
	public class CShot : CFlugobject
	{
		public ShotType type;
		public int Serialnummer; 		// Serialnummer = Array-Index-Nummer
		public int Hit_Serialnummer;
		public int Hit_Frame;			// Frame bei welchem Shot ein Asteroid oder das Ship trifft
		public int Target_Serialnummer; // Serialnummer des vorhandenen Objekts in Flugbahn

		private CPunkt HitPunkt;

		/// <summary>
		/// Enemy shots only. Shots fired by the ship return -999. Otherwise the value is the frames
		/// until the shot reaches the ship circle, or -1.
		/// </summary>
		public int HitShip
		{
			// Zeit in Frames, um Kollision mit Ship Mittelpunkt zu erhalten
			get
			{
				if (this.type == ShotType.SHIP)
					return -999;

				// Wenn es Frames gibt, bis Shot und Ship kollidieren, kann an Hand der aktuellen und der vorhergehenden
				// Position die Zeit abgeleitet werden : Geschwindigkeit, Time = Distantz / Geschwindigkeit
				if (this.Flugbahn == null)
					return -1;
				
				HitPunkt = TrifftGebiet(CTargets.Ship.Shipgebiet);

				if (HitPunkt == null || Fluggeschwindigkeit < 0.01)
					return -1;
			
				return (int)(HitPunkt.Entfernung_XY(Position) / Mittlerefluggeschwindigkeit);
			}
		}

		/// <summary>
		/// Unlike the base method, this returns a new point on every call.
		/// </summary>
		public CPunkt Berechneposition(int delta_frame)
		{
			int Delta_x;
			int Delta_y;
			CPunkt Position_P1 = Startposition;

			if (Letzteposition == null)
				return Position_P1;

			CPunkt Position_00;
			CPunkt Position_01;

			if (Aktuelleposition == null)
			{
				// Das Objekt hat eine Startposition, sowie eine folgende Position
				Position_00 = Startposition;
				Position_01 = Letzteposition;
			}
			else
			{
				// Das Objekt hat eine Startposition, eine Letz- sowie eine Aktuelle Position
				Position_00 = Letzteposition;
				Position_01 = Aktuelleposition;
			}

			if (letzte_Flugzeit == 0)
				return Position_01;

			if (Fluggeschwindigkeit == 0)
				return Position_01;

			Delta_x = (Position_01.x - Position_00.x) / letzte_Flugzeit;
			Delta_y = (Position_01.y - Position_00.y) / letzte_Flugzeit;

			Delta_x = Delta_x * delta_frame;
			Delta_y = Delta_y * delta_frame;

			if (Delta_x > 500)
				Delta_x -= 1024;
			else if (Delta_x < -500)
				Delta_x += 1024;

			if (Delta_y > 500)
				Delta_y -= 768;
			else if (Delta_y < -500)
				Delta_y += 768;

			Position_P1 = new CPunkt(0, 0);
			Position_P1.x = Position_01.x + Delta_x;
			Position_P1.y = Position_01.y + Delta_y;

			// Umbrüche
			if (Position_P1.x > 1023)
				Position_P1.x -= 1024;
			else if (Position_P1.x < 0)
				Position_P1.x += 1024;

			if (Position_P1.y > 895)
				Position_P1.y -= 768;
			else if (Position_P1.y < 128)
				Position_P1.y += 768;

			return Position_P1;
		}

		/// <summary>
		/// For the ship's own shots, stores the Serialnummer of the last rock in list order whose
		/// predicted position is closer to the shot than its own speed times the frames it needs,
		/// less its size. Zero means no hit was found.
		/// </summary>
		public void setTarget()
		{

			if (this.type == ShotType.SHIP && this.Flugbahn != null)
			{
				int Distanz, Frame;
				CAsteroid asteroid;
				CPunkt Position_Asteroid, Position_Shot;

				Hit_Serialnummer = 0;

				// Loop anstelle von Foreach, da bei Iteration von asteroids-List Insert ein Objekt ergibt
				for(int i=1; Hit_Serialnummer == 0 && i < 80; i++)
				{
					// Shot and rock are both taken i steps ahead.
					Position_Shot = Berechneposition(i);

					if (Position_Shot == null)
						return;

					for(int j=0; j < CTargets.Asteroids.Count ; j++)
					{
						asteroid = CTargets.Asteroids[j] as CAsteroid;

						if (asteroid.Flugbahn != null && asteroid.Mittlerefluggeschwindigkeit != 0)
						{
							Position_Asteroid = asteroid.Berechneposition(i);

							Distanz = (int) Position_Shot.Entfernung_XY(Position_Asteroid);
							Frame = (int) (Distanz / asteroid.Mittlerefluggeschwindigkeit);
							Frame = Frame - (int) asteroid.groesse;

							if (Frame < 0)
							{
								Hit_Serialnummer = asteroid.Serialnummer;
							}
						}
					}
				}
			}
		}
	}
}

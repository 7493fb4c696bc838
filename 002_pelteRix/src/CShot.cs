/*
 * A shot with its owner type and its predictions: when it reaches the ship, where it will be some
 * frames ahead by straight-line extrapolation on the wrapping field, and, for the ship's own
 * shots, which asteroid it meets first.
 */
namespace pelteRix
{
	public class CShot : CFlugobject
	{
		public int 		Serialnummer;
		public ShotType type = ShotType.UNKNOWN;

		public int     Hit_Serialnummer = 0;
		public int     Hit_Frame        = 0;
		public int     Target_Serialnummer = 0;

		private CPunkt HitPunkt;

		public  int HitShip
		{ get
			{ if (type == ShotType.SHIP)
				   return -999;
			  if (this.Flugbahn == null)
				   return -1;
			  else
			 { 	HitPunkt = TrifftGebiet(CTargets.Ship.Shipgebiet);
				if (HitPunkt == null  || Fluggeschwindigkeit < 0.01)
					return -1;
				else
				{    return (int)(HitPunkt.Entfernung_XY(Position)/Mittlerefluggeschwindigkeit);
				}
			  }
			}
									 
		}

		public CPunkt Berechneposition(int delta_frame)
		{	int dx,dy;
			CPunkt pos = Startposition;

			if (Letzteposition == null)
				return pos;
			else
			{  CPunkt  pos_alt;
			   CPunkt  pos_neu;

			   if (Aktuelleposition == null)
			   {	pos_alt = Startposition;
				    pos_neu = Letzteposition;
			   }
			   else
			   {	pos_alt = Letzteposition;
				    pos_neu = Aktuelleposition;
			   }

			   if (letzte_Flugzeit == 0)
				   return pos_neu;
			   if (Fluggeschwindigkeit == 0)
				   return pos_neu;

			   // The per-frame step comes from the last two positions, and integer division
			   // truncates (7 over 2 frames gives 3). Positions (100,200) then (110,206) one frame
			   // apart give (140,224) three frames on.
			   dx =     (pos_neu.x - pos_alt.x)/ letzte_Flugzeit;
			   dy =     (pos_neu.y - pos_alt.y)/ letzte_Flugzeit;

			   dx = dx * delta_frame;
			   dy = dy * delta_frame;
			   // Steps beyond ±500 are taken as a wrap and shortened by one field size.
			   if (dx > 500)
				   dx -= 1024;
			   else if (dx < -500)
				   dx += 1024;
			   if (dy > 500)
			   {    dy -= 768;
			   }
			   else if (dy < -500)
				   dy += 768;


			   pos = new CPunkt(0, 0);
			   pos.x = pos_neu.x + dx;
			   pos.y = pos_neu.y + dy;
			   // Wraps the result once into x 0..1023 and y 128..895.
			   if (pos.x > 1023)
				   pos.x -= 1024;
			   else if (pos.x < 0)
				   pos.x += 1024;

			   if (pos.y > 895)
			   {    pos.y -= 768;
			   }
			   else if (pos.y < 128)
				   pos.y += 768;

			   return pos;
			}
		}

		public void setTarget()
		{
			if (type == ShotType.SHIP)
			{
				if (this.Flugbahn != null)
				{
					int  i = 1;

			        CPunkt ShotPunkt;
					CPunkt AstroPunkt;
					CAsteroid asteroid;
					int	 Hitframe;
					Hit_Serialnummer = 0;

					// The loop stops after the first frame with a hit. Within that frame, a later
					// asteroid in the list overwrites an earlier one.
					for (; Hit_Serialnummer == 0 && i < 80; i++)
					{   
						ShotPunkt = Berechneposition(i);
						if (ShotPunkt == null)
							return;

						for (int ia = 0; ia < CTargets.Asteroids.Count; ia++)
						{   asteroid = CTargets.Asteroids[ia] as CAsteroid;
							if (asteroid.Flugbahn == null || asteroid.Mittlerefluggeschwindigkeit == 0)
							    continue;

							AstroPunkt = asteroid.Berechneposition(i);
							// Converts the wrapped gap into frames at the asteroid's speed and
							// subtracts its size value; a negative result counts as a hit.
							Hitframe = (int)ShotPunkt.Entfernung_XY(AstroPunkt); 
							Hitframe = (int)(Hitframe / asteroid.Mittlerefluggeschwindigkeit); 
							Hitframe = Hitframe - (int)asteroid.groesse;

							if (Hitframe < 0)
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

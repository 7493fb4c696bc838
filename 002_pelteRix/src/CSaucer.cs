/*
 * A flying saucer with a size, a presence flag and an aiming query built the same way as the
 * asteroid's HitDrehung_alt.
 */
using System;

namespace pelteRix
{
	
	public class CSaucer : CFlugobject
	{
		public SaucerGroesse groesse = SaucerGroesse.UNKNOWN;
		public bool Saucer_Present = false;

		public int HitFrame(CDrehung hit_drehung)
		{

			return 0;
		}

		public CDrehung HitDrehung
		{  get
			{ if (! Saucer_Present)
				 return null;

			  CDrehung Drehung = null;

			  double max_delta = 8.0;    // 1/60s * 8 Meilen/s
			  double delta_weite_mid, delta_weite;

			  int i = 1;
						

			  CPunkt ShipPos   = CTargets.Ship.Position;
			  CPunkt SaucerPos = Berechneposition(i);

				  // Es gibt KEINEN Schnittpunkt
			  if (SaucerPos == null)
				  return null;
		
			  // Looks from frame 1 to 79 for the first predicted saucer position whose wrapped
			  // distance from the ship lies within mean speed plus 8 of a shot's reach of 8 per
			  // frame. Returns null if the saucer is absent or no frame fits.
			  while (Drehung == null && i < 80)
			  {	delta_weite_mid = SaucerPos.Entfernung_XY(ShipPos); 
				delta_weite     = Math.Abs(delta_weite_mid - max_delta*i);
				if (delta_weite < Mittlerefluggeschwindigkeit + max_delta)
				{   Drehung =  CDrehung.getDrehung(CDrehung.berechneWinkel(ShipPos,SaucerPos)); 
				}

				i++ ;
				SaucerPos  = Berechneposition(i);
			  }
			  return Drehung;
			}
		}


	}
	
}

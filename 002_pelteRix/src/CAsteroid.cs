/*
 * Extends the shared flying-object base with asteroid data and several aiming queries against the
 * ship held in CTargets.Ship. HitShip and ShipDistance estimate the frames until contact or the
 * gap to it. HitDrehung, HitDrehung_alt and targetAsteroid step through future frames via
 * Berechneposition and pick a CDrehung that points the ship at where the asteroid will be. Each
 * call reads the ship's position and circle afresh, and none of them changes the ship.
 */
using System;
using System.Collections;



namespace pelteRix
{

	public class CAsteroid : CFlugobject
	{
		public int   Radius;
		public int   Serialnummer;
		public int   Parentnummer;
		public AsteroidType   type    = AsteroidType.UNKNOWN;
		public AsteroidGroesse   groesse = AsteroidGroesse.UNKNOWN;
		public int   Punktwert;

		public int HitShip
		{ get
			{ if (this.Flugbahn==null)
				   return -1;
			  else
			  {	HitKreis = CTargets.Ship.Shipgebiet;
				// Shipgebiet builds a new circle on every read, so widening it by the size value
				// (the enum's integer) leaves Shipradius untouched.
				HitKreis.Radius = HitKreis.Radius + (int)groesse;
				HitPunkt = TrifftGebiet(HitKreis);
				CPunkt Position2 = Berechneposition(2);
				// Returns -1 when the asteroid two frames on is not nearer to the ship two frames
				// on than it is now, using wrapped distances, so an asteroid that isn't closing in
				// never reports a hit time.
				if (Position2==null)
					return -1;
				else if (Position2.Entfernung_XY(CTargets.Ship.Berechneposition(2))>Position.Entfernung_XY(CTargets.Ship.Position))
					return -1;
				else if (HitPunkt == null  || Fluggeschwindigkeit < 0.01)
					return -1;
				else
				{	int delta = (int)HitPunkt.Entfernung_XY(Aktuelleposition) -(CShip.Shipradius + Radius);
					delta = (int)(delta / Mittlerefluggeschwindigkeit);
					return delta;
				}
			  }
			}
									 
		}

		public int ShipDistance
		{ get
			{ int   delta = -(CShip.Shipradius + Radius);
			  // A negative result means the circles overlap; the distance wraps across screen
			  // edges.
			  delta += (int)Position.Entfernung_XY(CTargets.Ship.Position);
			  return delta;
			}
									 
		}

		public int HitFramesLeft
		{ get
			{ return cls_hitframe;
			}    
		}
		int  cls_hitframe = 0;

		private CPunkt HitPunkt;
		private CKreis HitKreis;

		public CDrehung HitDrehung
		{ get
			{ CDrehung Drehung = null;

			  double max_delta = 8.0;    // 1/60s * 8 Meilen/s
			  double delta_weite_mid, delta_weite;
			  int i = 1;


			  CPunkt ShipPos   = CTargets.Ship.Berechneposition(1);
			  CPunkt AstroPos  = Berechneposition(i);

			  if (AstroPos == null)
			  {	TargetData.ConsoleWriteLine("{0} Nix gefunden",Position);
			  	return null;
			  }
		
			  // Steps i over 1..79. A shot covers about 8*i after i frames, so the first predicted
			  // position whose distance from the ship differs from that by less than Radius is
			  // aimed at; distance 84 at i=10 gives |84-80| = 4.
			  while (Drehung == null && i < 80)
			  {	delta_weite_mid = AstroPos.Entfernung_XY(ShipPos); 
				delta_weite     = Math.Abs(delta_weite_mid - max_delta*i);
				if (delta_weite < Radius)
				{   Drehung =  CDrehung.getDrehung(CDrehung.berechneWinkel(ShipPos,AstroPos)); 
					break;
				}
				i++;
				AstroPos  = Berechneposition(i);
			  }
			  return Drehung;
			}
		}

		public CDrehung HitDrehung_alt
		{ get {

			  CDrehung Drehung = null;

			  double max_delta = 8.0;    // 1/60s * 8 Meilen/s
			  double delta_weite_mid, delta_weite;
			  int i = 1;


			  CPunkt ShipPos   = CTargets.Ship.Position;
			  CPunkt AstroPos  = Berechneposition(i);


							 // Es gibt KEINEN Schnittpunkt
			  if (AstroPos == null)
				  return null;
		
			  while (Drehung == null && i < 80)
			  {	delta_weite_mid = AstroPos.Entfernung_XY(ShipPos); 
				delta_weite     = Math.Abs(delta_weite_mid - max_delta*i);
				// The tolerance here is looser than in HitDrehung (mean speed plus 8), and it is
				// measured from the ship's current position.
				if (delta_weite < Mittlerefluggeschwindigkeit + max_delta)
				{   Drehung =  CDrehung.getDrehung(CDrehung.berechneWinkel(ShipPos,AstroPos)); 
				}

				i++ ;
				AstroPos  = Berechneposition(i);
			  }
				return Drehung;
		  }
			  
		}

		public Hashtable   Shots = new Hashtable();


		private CAsteroidTarget    asteroidTarget = new CAsteroidTarget();
		public CAsteroidTarget   targetAsteroid
		  { get
				{	asteroidTarget.abs_delta_drehung = 1000;
					bool   nix_gefunden  = true;
					int i = 1;
						

					CPunkt ShipPos   = CTargets.Ship.Position;
					CPunkt AstroPos  = Berechneposition(i);

					if (this.Flugbahn != null)
					{	CDrehung drehung = null;
						while (i < 80 && nix_gefunden)
						{	drehung = CDrehung.getDrehung(CDrehung.berechneWinkel(ShipPos,AstroPos));
							asteroidTarget.P1   =  drehung.Drehlinie.Schnittpunkt(Flugbahn);
							// A frame is accepted when the aiming line meets the flight path and
							// the predicted position is nearer to that crossing than the current
							// one is, by squared integer distance without wrapping.
							if (asteroidTarget.P1 != null && AstroPos.Entfernung_Quadrat(asteroidTarget.P1) < Position.Entfernung_Quadrat(asteroidTarget.P1))
							{   	asteroidTarget.Drehung = drehung;
								asteroidTarget.abs_delta_drehung=Math.Abs(drehung - CTargets.Ship.Drehung);
								nix_gefunden = false;
							}     
							else
							{	i ++ ;
								AstroPos  = Berechneposition(i);
							}
						}
					}
					return asteroidTarget; 
			  }
		  }

		}

}

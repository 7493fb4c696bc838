/*
 * Predicts how a rock meets the ship and which of the 64 headings to aim at. It reads the flight
 * line, average speed and predicted positions kept by CFlugobject, and the ship held in CTargets.
 * HitShip and ShipDistance give estimates in frames and in units. HitDrehung and its variants step
 * forward frame by frame, comparing the rock's distance with eight units per step, and
 * targetAsteroid fills one reused CAsteroidTarget. All of them read the state left by the latest
 * SetPosition call.
 */
using System;
using System.Collections;

namespace pelteRix
{
	public class CAsteroid : CFlugobject
	{
		public AsteroidType type;
		public AsteroidGroesse groesse;
		public int Radius;
		public int Punktwert;
		public Hashtable Shots = new Hashtable();

		private int cls_hitframe;

		private CPunkt HitPunkt;
		private CKreis HitKreis;

		// Zeit in Frames, um Kollision mit Ship Mittelpunkt zu erhalten
		public int HitShip
		{
			// Wenn es Frames gibt, bis Asteroid und Ship kollidieren, kann an Hand der aktuellen und der vorhergehenden
			// Position die Zeit abgeleitet werden : Geschwindigkeit, Time = Distantz / Geschwindigkeit
			get
			{
				if (this.Flugbahn == null)
					return -1;

				// Shipgebiet builds a new circle on each read, so widening it by the rock size
				// here leaves the ship itself untouched.
				HitKreis = CTargets.Ship.Shipgebiet;
				HitKreis.Radius+=(int)groesse;
				HitPunkt = this.TrifftGebiet(HitKreis);

				// Falls vorhandenes Ship nach zwei Frames an gleicher Position
				// ist, erübrigt sich die Berechnung
				CPunkt Position2 = Berechneposition(2);
				if (Position2 == null)
					return -1;
				// If the gap after two predicted frames is larger than the present gap, ship and
				// rock are moving apart and no hit time is given.
				if (Position2.Entfernung_XY(CTargets.Ship.Berechneposition(2)) > 
					this.Position.Entfernung_XY(CTargets.Ship.Position))
					return -1;

				if (HitPunkt == null || Fluggeschwindigkeit < 0.01)
					return -1;
			
				// Distance from the current position to the nearest crossing point, minus both
				// radii, divided by average speed. For example, 100 units, ship radius 20, rock
				// radius 16 and speed 4 give (100 - 36) / 4 = 16 frames.
				int delta = (int)HitPunkt.Entfernung_XY(Aktuelleposition) - (CShip.Shipradius + Radius);
				delta = (int) (delta / Mittlerefluggeschwindigkeit);
				
				return delta;
			}
		}

		public int ShipDistance
		{
			// Distanz zwischen Ship Schild und Asteroid
			get
			{
				// Negative when the circles of ship and rock overlap.
				int delta = -(CShip.Shipradius + Radius);
				delta += (int)(this.Position.Entfernung_XY(CTargets.Ship.Position));
				return delta;
			}
		}

		public int HitFramesLeft
		{
			get
			{
				return cls_hitframe;
			}
		}

		public CDrehung HitDrehung
		{
			get
			{
				CDrehung retDrehung = null;
				double max_delta = 8;
				double Distanz, Delta;
				int i=1;
				CPunkt Position_Ship = CTargets.Ship.Berechneposition(1);
				CPunkt Position_Asteroid = this.Berechneposition(i);

				if (Position_Asteroid == null)
				{
					TargetData.ConsoleWriteLine("{0} Nix gefunden", this.Position);
					return null;
				}

				// Walks the cached predictions, where index i - 1 holds step i. The first step
				// whose distance from the ship is within Radius of 8 * i is taken; for example,
				// step 5 at distance 43 gives |43 - 40| = 3. An empty list gives null.
				while(i <= FuturePositions.Count && retDrehung == null)
				{
					Position_Asteroid = FuturePositions[i - 1] as CPunkt;

					Distanz = Position_Asteroid.Entfernung_XY(Position_Ship);
					Delta = Math.Abs(Distanz - max_delta * i);

					if (Delta < Radius)
					{
						retDrehung = CDrehung.getDrehung(
							CDrehung.berechneWinkel(Position_Ship, Position_Asteroid));
						break;
					}
					else
					{
						i++;
						Position_Asteroid = this.Berechneposition(i);
					}
				}
				return retDrehung;
			}
		}

		public CDrehung HitDrehung_alt2
		{
			get
			{
				CDrehung retDrehung = null;
				double max_delta = 8;
				double Distanz, Delta;
				int i=1;
				CPunkt Position_Ship = CTargets.Ship.Berechneposition(1);
				CPunkt Position_Asteroid = this.Berechneposition(i);

				if (Position_Asteroid == null)
				{
					TargetData.ConsoleWriteLine("{0} Nix gefunden", this.Position);
					return null;
				}

				// Same test as HitDrehung, but it recomputes each position instead of reading
				// FuturePositions, up to step 79.
				while(i < 80 && retDrehung == null)
				{
					Distanz = Position_Asteroid.Entfernung_XY(Position_Ship);
					Delta = Math.Abs(Distanz - max_delta * i);

					if (Delta < Radius)
					{
						retDrehung = CDrehung.getDrehung(
							CDrehung.berechneWinkel(Position_Ship, Position_Asteroid));
						break;
					}
					else
					{
						i++;
						Position_Asteroid = this.Berechneposition(i);
					}
				}
				return retDrehung;
			}
		}

		public CDrehung HitDrehung_alt
		{
			get
			{
				CDrehung retDrehung = null;
				double max_delta = 8;
				double Distanz, Delta;
				int i=1;
				CPunkt Position_Ship = CTargets.Ship.Position;
				CPunkt Position_Asteroid = this.Berechneposition(i);

				if (Position_Asteroid == null)
					return null;

				while(i < 80 && retDrehung == null)
				{
					Distanz = Position_Asteroid.Entfernung_XY(Position_Ship);
					Delta = Math.Abs(Distanz - max_delta * i);

					// Wider tolerance here: average speed plus 8 instead of the rock radius.
					if (Delta < Mittlerefluggeschwindigkeit + max_delta)
					{
						retDrehung = CDrehung.getDrehung(
							CDrehung.berechneWinkel(Position_Ship, Position_Asteroid));
					}
					i++;
					Position_Asteroid = this.Berechneposition(i);
				}
				return retDrehung;
			}
		}

		CAsteroidTarget asteroidTarget = new CAsteroidTarget();
		public CAsteroidTarget targetAsteroid
		{
			get
			{
				// 1000 marks that no heading was found; the same object is reset and returned on
				// every read.
				asteroidTarget.abs_delta_drehung = 1000;

				bool Flug = true;
				int i=1;
				CPunkt PositionShip = CTargets.Ship.Position;
				CPunkt PositionAsteroid = this.Berechneposition(i);

				if (this.Flugbahn == null)
					return asteroidTarget;

				CDrehung lpDrehung = null;
				while(i < 80 && Flug != false)
				{
					lpDrehung = CDrehung.getDrehung(CDrehung.berechneWinkel(PositionShip, PositionAsteroid));
					asteroidTarget.P1 =  lpDrehung.Drehlinie.Schnittpunkt(this.Flugbahn);

					// A heading is accepted once the predicted rock position lies closer to the
					// crossing of the heading's line with the flight line than the current
					// position does; otherwise the next step is tried.
					if (asteroidTarget.P1 == null || PositionAsteroid.Entfernung_Quadrat(asteroidTarget.P1) >=
						Position.Entfernung_Quadrat(asteroidTarget.P1))
					{
						i++;
						PositionAsteroid = this.Berechneposition(i);
					}
					else
					{
						asteroidTarget.Drehung = lpDrehung;
						// Absolute value of the signed step difference from CDrehung's
						// subtraction, which lies in -31..32.
						asteroidTarget.abs_delta_drehung = Math.Abs(lpDrehung - CTargets.Ship.Drehung);
						Flug = false;
					}
				}
				return asteroidTarget;
			}
		}
	}
}

/*
 * Keeps frame-to-frame tracks of the ship, saucer, shots and asteroids in shared static state. For
 * each sighting, the set methods look for a known object by index, then by predicted position,
 * then by speed or last position, and only create a new object with a fresh serial number when
 * none matches. New objects go into both a list and a hash keyed by serial number. CleanUpShots
 * and CleanUpAsteroids then drop every object whose AktuellerFrame differs from the given frame,
 * and CleanUpAsteroids passes parent serials down to smaller asteroids. checkTarget links shots to
 * the asteroid they are predicted to reach first, and updateHitlist orders HitList by collision
 * threats, the saucer, rotation and distance.
 */
using System;
using System.Collections;
namespace pelteRix
{
	/// <summary>
	/// Speichert die von den Kollisionen betroffenen Objekte
	/// </summary>
	public class CTargets
	{
		/// <summary>
		/// Shared comparers used by updateHitlist to sort HitList, the collision list, Asteroids
		/// and the size candidates.
		/// </summary>
		static CompareCollisionHit compareCollisionHit = new CompareCollisionHit();
		static CompareAsteroidGroesse compareAsteroidGroesse = new CompareAsteroidGroesse();
		static CompareAsteroidEntfernung compareAsteroidEntfernung = new CompareAsteroidEntfernung();
		static CompareAsteroidHitDrehung compareAsteroidHitDrehung = new CompareAsteroidHitDrehung();
		/// <summary>
		/// Stamped into ParentInsertFrame by getChildAsteroids and printed in the hit-list log.
		/// </summary>
		public static int Internal_counter = 0;
		/// <summary>
		/// updateHitlist resets this to 4 on every call and lowers it to 3 only in the
		/// single-threat case.
		/// </summary>
		public static int max_shots = 4;
		/// <summary>
		/// Asteroids and Shots are re-sorted before each index lookup, so the nummer a caller
		/// passes refers to the sorted order.
		/// </summary>
		public static ArrayList Asteroids = new ArrayList(128);
		public static ArrayList HitList = new ArrayList(128);
        /// <summary>
        /// Keyed by Serialnummer and used for membership tests, so an asteroid counts as alive only
        /// while its serial is present here.
        /// </summary>
        public static Hashtable AsteroidsHash = new Hashtable();
        public static ArrayList Shots = new ArrayList(16);
		public static Hashtable ShotsHash = new Hashtable();
		public static CSaucer Saucer = new CSaucer();
		public static CShip Ship = new CShip();
		/// <summary>
		/// Pre-incremented when assigned, so the first asteroid gets 1001. Shotnumber is
		/// post-incremented, so the first shot gets 1000.
		/// </summary>
		public static int serialnummer = 1000;
		public static int Shotnumber = 1000;
        /// <summary>
        /// setShot copies this into a new shot's Target_Serialnummer only while an asteroid with
        /// that serial is still in AsteroidsHash.
        /// </summary>
        public static int hitSerialnummer = 0;
		public static void setShip(int x, int y, int dx, int dy, int frameNumber)
		{
			Ship.SetPosition(x,y, frameNumber);
			// The heading is derived from the direction vector dx, dy rather than stored raw.
			Ship.Drehung = CDrehung.getDrehung(dx,dy);
		}
		public static void setSaucer(int x, int y, int sf, int frameNumber)
		{
			// Maps sf 15 to GROSS and 14 to MITTEL. Any other value leaves the size UNKNOWN but
			// still updates the position.
			switch (sf) 
			{
				case 15 :
					Saucer.groesse = SaucerGroesse.GROSS; 
					break;
				case 14 : 
					Saucer.groesse = SaucerGroesse.MITTEL;
					break;
				default :
					Saucer.groesse = SaucerGroesse.UNKNOWN;
					break;
			}
			Saucer.SetPosition(x,y, frameNumber);
		}
		/// <summary>
		/// Matches a shot sighting in four stages and stops at the first hit. First it tries the
		/// shot at index nummer, then the shot with the closest predicted position, then a speed or
		/// last-position test, and otherwise it creates a new shot.
		/// </summary>
		public static void setShot(int x, int y, int frameNumber, int nummer)
		{
			CPunkt position = new CPunkt(x,y);
			CPunkt tmpPunkt;
			CShot tmpShot = null;
			double dist = 0;
			double fehler;
			
			Shots.Sort();

			// The match tolerance is 5 units.
			fehler = 5;
			if (Shots.Count > nummer) {
				// Herausfiltern des passenden Schusses anhand der Nummer
				tmpShot = Shots[nummer] as CShot;
				int oldAge = frameNumber - tmpShot.AktuellerFrame;
				// Frame numbers wrap around, so a negative difference means the counter rolled
				// over. For example, frame 2 after frame 250 gives -248 + 256 = 8.
				if (oldAge < 0) 
					oldAge += 0x100;
				// A null prediction sends the index candidate to the speed or start-distance
				// fallbacks instead.
				tmpPunkt = tmpShot.Berechneposition(oldAge);
				if (tmpPunkt != null) 
				{
					dist = position.Entfernung_XY(tmpPunkt);
					if (dist < fehler) 
					{
						tmpShot.SetPosition(x, y, frameNumber);
						// Only a shot matched here by its predicted position is re-evaluated
						// against asteroids. The other matches in this method do not call
						// checkTarget.
						checkTarget(tmpShot);
						return;
					}
				}
				else 
				{
					if (tmpShot.Fluggeschwindigkeit > 0)
					{
						dist = position.Entfernung_XY(tmpShot.Aktuelleposition);
						// Average step per unit of flight time. For example, start (0,0), current
						// (20,0) and Flugzeit 4 give velo 5, so a sighting 7 away from current
						// passes, because |7 - 5| = 2 < 5.
						double velo = tmpShot.Aktuelleposition.Entfernung_XY(tmpShot.Startposition) / tmpShot.Flugzeit;

						if (Math.Abs(dist-velo) < fehler)
						{
							tmpShot.SetPosition(x, y, frameNumber);
							return;
						}
					}
					else
					{
						dist = position.Entfernung_XY(tmpShot.Startposition);
						// A shot with no speed yet is accepted within 12 units of where it
						// started.
						if (dist < 12) 
						{
							tmpShot.SetPosition(x, y, frameNumber);
							return;
						}
					}
				}
				// Cleared so a rejected index candidate is not taken for a stage-two match.
				tmpShot = null;
			}
			fehler = 5;
			foreach (CShot shot in Shots) 
			{
				int oldAge = frameNumber - shot.AktuellerFrame;
				// Skips shots whose AktuellerFrame equals the current frame, so they are not
				// claimed by this sighting.
				if (oldAge != 0)
				{
					if (oldAge < 0) 
						oldAge += 0x100;
					tmpPunkt = shot.Berechneposition(oldAge);
					if (tmpPunkt != null)
					{
						dist = position.Entfernung_XY(tmpPunkt);
						if (dist < fehler) 
						{
							tmpShot = shot;
							// Narrowing the tolerance to the best distance so far makes the
							// closest prediction win. For example, distances 4 and then 2 pick the
							// second shot, and a later 3 is rejected.
							fehler = dist;
						}
					}
				}
			}
			if (tmpShot != null) 
			{
				tmpShot.SetPosition(x, y,frameNumber);
				tmpShot.Nummer = nummer;
				return;
			}
			// fehler is still 5 here, because stage two only changes it when it also sets tmpShot.
			foreach (CShot shot in Shots) 
			{
				int oldAge = frameNumber - shot.AktuellerFrame;
				if (oldAge != 0)
				{
					if (oldAge < 0) 
						oldAge += 0x100;
					if (shot.Fluggeschwindigkeit > 0) 
					{
						if (shot.Aktuelleposition != null) 
						{
							dist = position.Entfernung_XY(shot.Aktuelleposition);
							// Speed is estimated from the last step, the distance from last to
							// current divided by letzte_Flugzeit.
							double velo = shot.Aktuelleposition.Entfernung_XY(shot.Letzteposition)/shot.letzte_Flugzeit;
							if (Math.Abs(dist-velo) < fehler)
							{
								shot.SetPosition(x, y, frameNumber);
								return;
							}
						}
						else if (shot.Letzteposition != null) 
						{
							dist = position.Entfernung_XY(shot.Letzteposition);
							// The tolerance becomes the start-to-last distance, so the test means
							// dist < 2 × that distance. For example, 6 accepts up to 12 from the
							// last position. The new value stays in effect for the remaining shots
							// in this loop.
							fehler = shot.Letzteposition.Entfernung_XY(shot.Startposition);
							if (dist-fehler < fehler)
							{
								shot.SetPosition(x, y, frameNumber);
								return;
							}
						}
					}
					else
					{
						dist = position.Entfernung_XY(shot.Startposition);
						if (dist < 12) 
						{
							shot.SetPosition(x, y, frameNumber);
							return;
						}
					}
				}
			}
			tmpShot = new CShot();
			tmpShot.SetPosition(x, y, frameNumber);
			// Nummer is the index the shot will have after the Add below.
			tmpShot.Nummer = Shots.Count;
			tmpShot.Serialnummer = Shotnumber;
			if (AsteroidsHash.ContainsKey(hitSerialnummer))
				tmpShot.Target_Serialnummer = hitSerialnummer;
			Shotnumber++;
			tmpShot.type = ShotType.SHIP;
			// The shot is typed SAUCER when the sighting lies closer to the saucer's current
			// position than to the ship's.
			if ((Saucer.Aktuelleposition != null)
				&&(position.Entfernung_XY(Ship.Aktuelleposition) > position.Entfernung_XY(Saucer.Aktuelleposition)))
				tmpShot.type = ShotType.SAUCER;
			Shots.Add(tmpShot);
			// Hashtable.Add throws on a duplicate key, so the incrementing Shotnumber keeps keys
			// distinct.
			ShotsHash.Add(tmpShot.Serialnummer,tmpShot);
		}

        /// <summary>
        /// Follows the same four stages as setShot, with three differences. The index candidate
        /// also has a last-position fallback, no match triggers checkTarget, and a new shot takes
        /// hitSerialnummer without checking AsteroidsHash.
        /// </summary>
        public static void setShot_old(int x, int y, int frameNumber, int nummer)
		{
			CPunkt position = new CPunkt(x,y);
			CPunkt tmpPunkt;
			CShot tmpShot = null;
			double dist = 0;
			double fehler;
			
			Shots.Sort();
			fehler = 5;
			if (Shots.Count > nummer) 
			{
				// Herausfiltern des passenden Schusses anhand der Nummer
				tmpShot = Shots[nummer] as CShot;
				int oldAge = frameNumber - tmpShot.AktuellerFrame;
				if (oldAge < 0) 
					oldAge += 0x100;
				tmpPunkt = tmpShot.Berechneposition(oldAge);
				if (tmpPunkt != null) 
				{
					dist = position.Entfernung_XY(tmpPunkt);
					if (dist < fehler) 
					{
						tmpShot.SetPosition(x, y, frameNumber);
						return;
					}
				}
				else 
				{
					if (tmpShot.Fluggeschwindigkeit > 0)
					{
						if (tmpShot.Aktuelleposition != null)
						{
							dist = position.Entfernung_XY(tmpShot.Aktuelleposition);
							double velo = tmpShot.Aktuelleposition.Entfernung_XY(tmpShot.Startposition) / tmpShot.Flugzeit;
							if (Math.Abs(dist-velo) < fehler)
							{
								tmpShot.SetPosition(x, y, frameNumber);
								return;
							}
						}
						else if (tmpShot.Letzteposition != null) 
						{
							dist = position.Entfernung_XY(tmpShot.Letzteposition);
							fehler = tmpShot.Letzteposition.Entfernung_XY(tmpShot.Startposition);
							if (dist-fehler < fehler)
							{
								tmpShot.SetPosition(x, y, frameNumber);
								return;
							}
						}
					}
					else
					{
						dist = position.Entfernung_XY(tmpShot.Startposition);
						if (dist < 12) 
						{
							tmpShot.SetPosition(x, y, frameNumber);
							return;
						}
					}
				}
				tmpShot = null;
			}
			fehler = 5;
			foreach (CShot shot in Shots) 
			{
				int oldAge = frameNumber - shot.AktuellerFrame;
				if (oldAge != 0)
				{
					if (oldAge < 0) 
						oldAge += 0x100;
					tmpPunkt = shot.Berechneposition(oldAge);
					if (tmpPunkt != null)
					{
						dist = position.Entfernung_XY(tmpPunkt);
						if (dist < fehler) 
						{
							tmpShot = shot;
							fehler = dist;
						}
					}
				}
			}
			if (tmpShot != null) 
			{
				tmpShot.SetPosition(x,y,frameNumber);
				tmpShot.Nummer = nummer;
				return;
			}
			foreach (CShot shot in Shots) 
			{
				int oldAge = frameNumber - shot.AktuellerFrame;
				if (oldAge != 0)
				{
					if (oldAge < 0) 
						oldAge += 0x100;
					if (shot.Fluggeschwindigkeit > 0) 
					{
						if (shot.Aktuelleposition != null) 
						{
							dist = position.Entfernung_XY(shot.Aktuelleposition);
							double velo = shot.Aktuelleposition.Entfernung_XY(shot.Letzteposition)/shot.letzte_Flugzeit;
							if (Math.Abs(dist-velo) < fehler)
							{
								shot.SetPosition(x, y, frameNumber);
								return;
							}
						}
						else if (shot.Letzteposition != null) 
						{
							dist = position.Entfernung_XY(shot.Letzteposition);
							fehler = shot.Letzteposition.Entfernung_XY(shot.Startposition);
							if (dist-fehler < fehler)
							{
								shot.SetPosition(x, y, frameNumber);
								return;
							}
						}
					}
					else
					{
						dist = position.Entfernung_XY(shot.Startposition);
						if (dist < 12) 
						{
							shot.SetPosition(x, y, frameNumber);
							return;
						}
					}
				}
			}
			tmpShot = new CShot();
			tmpShot.SetPosition(x, y, frameNumber);
			tmpShot.Nummer = Shots.Count;
			tmpShot.Serialnummer = Shotnumber;
			tmpShot.Target_Serialnummer = hitSerialnummer;
			Shotnumber++;
			tmpShot.type = ShotType.SHIP;
			if ((Saucer.Aktuelleposition != null)
				&&(position.Entfernung_XY(Ship.Aktuelleposition) > position.Entfernung_XY(Saucer.Aktuelleposition)))
				tmpShot.type = ShotType.SAUCER;
			Shots.Add(tmpShot);
			ShotsHash.Add(tmpShot.Serialnummer,tmpShot);
		}
		/// <summary>
		/// Matches an asteroid sighting with setShot's stage order, but every candidate must have
		/// the same size and type as the sighting. The fallback distance from the start position is
		/// 10.
		/// </summary>
		public static void setAsteroid(int x, int y, int frameNumber, int sf,int type, int nummer)
		{
			AsteroidType aType = AsteroidType.UNKNOWN;
			AsteroidGroesse aGroesse = AsteroidGroesse.UNKNOWN;
			int aPunktwert = 0;
			CPunkt position = new CPunkt(x, y);
			CPunkt tmpPunkt;
			double dist = 0;
			double fehler;

			Asteroids.Sort();

			switch(type)
			{
				case 1 : aType = AsteroidType.EINS; break;
				case 2 : aType = AsteroidType.ZWEI; break;
				case 3 : aType = AsteroidType.DREI; break;
				case 4 : aType = AsteroidType.VIER; break;
				default: aType = AsteroidType.UNKNOWN; break;
			}

			// The sf code selects both the size and the point value. Unknown codes give UNKNOWN
			// and 0 points.
			switch (sf) 
			{
				case 0 :
					aGroesse = AsteroidGroesse.GROSS; 
					aPunktwert = 520;
					break;
				case 14 : 
					aGroesse = AsteroidGroesse.KLEIN;
					aPunktwert = 100;
					break;
				case 15 :
					aGroesse = AsteroidGroesse.MITTEL;
					aPunktwert = 250;
					break;
				default :
					aGroesse = AsteroidGroesse.UNKNOWN;
					aPunktwert = 0;
					break;
			}

			CAsteroid newAsteroid = null;
			fehler = 5;
			if (Asteroids.Count > nummer) 
			{
				// Herausfiltern des passenden Asteroiden anhand der Nummer
				newAsteroid = Asteroids[nummer] as CAsteroid;
				int oldAge = frameNumber - newAsteroid.AktuellerFrame;
				if (oldAge < 0) 
					oldAge += 0x100;
				// An index candidate already updated this frame, or one whose size or type
				// differs, is rejected outright.
				if ((oldAge != 0)
					&&(newAsteroid.groesse == aGroesse)
					&&(newAsteroid.type == aType))
				{
					tmpPunkt = newAsteroid.Berechneposition(oldAge);
					if (tmpPunkt != null) 
					{
						dist = position.Entfernung_XY(tmpPunkt);
						if (dist < fehler) 
						{
							newAsteroid.SetPosition(x, y, frameNumber);
							return;
						}
					}
					else 
					{
						if (newAsteroid.Fluggeschwindigkeit > 0)
						{
							if (newAsteroid.Aktuelleposition != null) 
							{
								dist = position.Entfernung_XY(newAsteroid.Aktuelleposition);
								double velo = newAsteroid.Aktuelleposition.Entfernung_XY(newAsteroid.Startposition) / newAsteroid.Flugzeit;
								if (Math.Abs(dist-velo) < fehler)
								{
									newAsteroid.SetPosition(x, y, frameNumber);
									return;
								}
							}
							else if (newAsteroid.Letzteposition != null) 
							{
								dist = position.Entfernung_XY(newAsteroid.Letzteposition);
								// As in setShot, this accepts within twice the start-to-last
								// distance, and the changed fehler carries into the later stages.
								fehler = newAsteroid.Letzteposition.Entfernung_XY(newAsteroid.Startposition);
								if (dist-fehler < fehler)
								{
									newAsteroid.SetPosition(x, y, frameNumber);
									return;
								}
							}
						}
						else
						{
							dist = position.Entfernung_XY(newAsteroid.Startposition);
							if (dist < 10) 
							{
								newAsteroid.SetPosition(x, y, frameNumber);
								return;
							}
						}
					}
				}
				newAsteroid = null;
			}
			fehler = 5;
			foreach (CAsteroid asteroid in Asteroids) 
			{
				int oldAge = frameNumber - asteroid.AktuellerFrame;
				if (oldAge != 0)
				{
					if (oldAge < 0) 
						oldAge += 0x100;
					if ((asteroid.groesse == aGroesse)
						&&(asteroid.type == aType))
					{
						tmpPunkt = asteroid.Berechneposition(oldAge);
						if (tmpPunkt != null)
						{
							dist = position.Entfernung_XY(tmpPunkt);
							if (dist < fehler) 
							{
								newAsteroid = asteroid;
								fehler = dist;
							}
						}
					}
				}
			}
			if (newAsteroid != null) 
			{
				newAsteroid.SetPosition(x, y,frameNumber);
				newAsteroid.Nummer = nummer;
				return;
			}
			foreach (CAsteroid asteroid in Asteroids) 
			{
				int oldAge = frameNumber - asteroid.AktuellerFrame;
				if (oldAge != 0)
				{
					if (oldAge < 0) 
						oldAge += 0x100;
					if ((asteroid.groesse == aGroesse)
						&&(asteroid.type == aType))
					{
						if (asteroid.Fluggeschwindigkeit > 0) 
						{
							if (asteroid.Aktuelleposition != null) 
							{
								dist = position.Entfernung_XY(asteroid.Aktuelleposition);
								double velo = asteroid.Aktuelleposition.Entfernung_XY(asteroid.Startposition)/asteroid.Flugzeit;
								if (Math.Abs(dist-velo) < fehler)
								{
									asteroid.SetPosition(x, y, frameNumber);
									return;
								}
							}
							else if (asteroid.Letzteposition != null) 
							{
								dist = position.Entfernung_XY(asteroid.Letzteposition);
								fehler = asteroid.Letzteposition.Entfernung_XY(asteroid.Startposition);
								if (dist-fehler < fehler)
								{
									asteroid.SetPosition(x, y, frameNumber);
									return;
								}
							}
						}
						else
						{
							dist = position.Entfernung(asteroid.Startposition);
							if (dist < 10) 
							{
								asteroid.SetPosition(x, y, frameNumber);
								return;
							}
						}
					}
				}
			}
			newAsteroid = new CAsteroid();
			newAsteroid.SetPosition(x, y, frameNumber);
			newAsteroid.Nummer = Asteroids.Count;
			newAsteroid.groesse = aGroesse;
			newAsteroid.Punktwert = aPunktwert;
			// The radius is the numeric value of the size enum, and checkTarget halves it for its
			// hit threshold.
			newAsteroid.Radius = (int) aGroesse;
			newAsteroid.Serialnummer = serialnummer = serialnummer + 1;
			// Large asteroids are their own parent. Smaller ones start at 0 until CleanUpAsteroids
			// hands down a parent serial.
			if (newAsteroid.groesse == AsteroidGroesse.GROSS)
				newAsteroid.Parentnummer = newAsteroid.Serialnummer;
			else 
				newAsteroid.Parentnummer = 0;
			newAsteroid.type = aType;
			Asteroids.Add(newAsteroid);
			AsteroidsHash.Add(newAsteroid.Serialnummer,newAsteroid);
		}

		/// <summary>
		/// Entfernt alle nicht mehr im Bild befindlichen Schüsse 
		/// 
		/// </summary>
		/// <param name="actualFrame"></param>
		public static void CleanUpShots(int actualFrame)
		{
			CShot tmpShot;
			int tmpSerialnummer;
			int max = Shots.Count - 1;
			for (int i = max; i > -1; i--) 
			{
				tmpShot = Shots[i] as CShot;
				if (tmpShot.AktuellerFrame != actualFrame) 
				{
					tmpSerialnummer = tmpShot.Serialnummer;
					foreach (CAsteroid asteroid in Asteroids) 
					{
						if (asteroid.Shots.ContainsKey(tmpSerialnummer))
							asteroid.Shots.Remove(tmpSerialnummer);
					}
					if (ShotsHash.ContainsKey(tmpSerialnummer))
						ShotsHash.Remove(tmpSerialnummer);
					Shots.RemoveAt(i);
				}
			}
		}
		/// <summary>
		/// Removes stale asteroids the same backward way. When a removed GROSS or MITTEL asteroid
		/// has a positive Parentnummer, each remaining asteroid one size smaller with Parentnummer
		/// 0 inherits that serial.
		/// </summary>
		public static void CleanUpAsteroids(int actualFrame)
		{
			CAsteroid tmpAsteroid;
			AsteroidGroesse nextSize = AsteroidGroesse.UNKNOWN;
			int tmpSN = 0;
			int oldChild = 0;
			int max = Asteroids.Count - 1;
			for (int i = max; i > -1; i--) 
			{
				tmpAsteroid = Asteroids[i] as CAsteroid;
				nextSize = tmpAsteroid.groesse;
				if (tmpAsteroid.AktuellerFrame != actualFrame) 
				{
					tmpSN = tmpAsteroid.Serialnummer;
					if (AsteroidsHash.ContainsKey(tmpSN))
						AsteroidsHash.Remove(tmpSN);
					Asteroids.RemoveAt(i);
					// Small asteroids pass nothing down. For example, removing GROSS 1005 (parent
					// 1005) gives orphan MITTEL asteroids the parent 1005, and removing that
					// MITTEL later gives orphan KLEIN asteroids 1005.
					if (nextSize == AsteroidGroesse.KLEIN)
						oldChild = 0;
					else
						oldChild = tmpAsteroid.Parentnummer;
					if (oldChild > 0) 
					{
						if (nextSize == AsteroidGroesse.GROSS)
							nextSize = AsteroidGroesse.MITTEL;
						else if (nextSize == AsteroidGroesse.MITTEL)
							nextSize = AsteroidGroesse.KLEIN;
						else TargetData.ConsoleWrite("Fehler in CleanUpAsteroids");
						foreach (CAsteroid childAsteroid in Asteroids) 
						{
							if ((childAsteroid.groesse == nextSize)
								&&(childAsteroid.Parentnummer == 0)){
								childAsteroid.Parentnummer = oldChild;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Finds the asteroid whose predicted path the shot reaches earliest. At each future index
		/// i, the two predicted points are compared, and a hit needs a distance below half the
		/// asteroid's radius. The earliest such index wins, and minDist starts at 1000.
		/// </summary>
		private static void checkTarget(CShot checkShot)
		{
			CPunkt shotPos, astPos;
			CAsteroid checkAsteroid = null;
			int actDist = 0, minDist = 1000;
			
			checkShot.Hit_Serialnummer = 0;
			checkShot.Hit_Frame = 0;
			if (checkShot.FuturePositions.Count > 1) 
			{
				foreach (CAsteroid asteroid in Asteroids) 
				{
					// Drops this shot's previous assignment from every asteroid before recomputing
					// it.
					if (asteroid.Shots.ContainsKey(checkShot.Serialnummer))
						asteroid.Shots.Remove(checkShot.Serialnummer);
					if (asteroid.FuturePositions.Count >= 2) 
					{
						// Integer halving, so radius 15 gives threshold 7. With radius 16 and a
						// distance of 5 at index 3, the asteroid wins with minDist 3 unless
						// another hits earlier.
						actDist = asteroid.Radius/2;
						if (asteroid.FuturePositions.Count >= 10) 
						{
							for (int i = 0; i < checkShot.FuturePositions.Count; i++)
							{
								shotPos = checkShot.FuturePositions[i] as CPunkt;
								astPos = asteroid.FuturePositions[i] as CPunkt;
								int dist = (int) shotPos.Entfernung_XY(astPos);
								if ((dist < actDist)
									&&(minDist > i))
								{
									minDist = i;
									checkAsteroid = asteroid;
									// Only the first hit index per asteroid counts, since a later
									// one can never beat it.
									break;
								}
							}
						}
					}
				}
				if (checkAsteroid != null) 
				{
					if (!checkAsteroid.Shots.ContainsKey(checkShot.Serialnummer))
					{
						checkShot.Hit_Serialnummer = checkAsteroid.Serialnummer;
						checkShot.Hit_Frame = minDist;
						// The asteroid's Shots table maps the shot serial to the frame index at
						// which the hit is predicted.
						checkAsteroid.Shots.Add(checkShot.Serialnummer,minDist);
					}
					else
					{
						TargetData.ConsoleWriteLine( "MIST - dürfte nicht sein");
						checkAsteroid.Shots[checkShot.Serialnummer] = minDist;
					}
				}
			}
		}
		/// <summary>
		/// Returns the serial of the tracked asteroid with the smallest positive HitShip, or SNR
		/// unchanged when none qualifies.
		/// </summary>
		public static int getCollisionObject(int SNR)
		{
			int targetNr = SNR;
			// A large starting value, so the first positive HitShip below it is taken.
			int minFrame = 0x1fffff;
			int nextFrame;
			TargetData.ConsoleWriteLine("Kollision ??");
			ArrayList objects = getCollisionObjects();
			CAsteroid collidingAsteroid = null;
			foreach (CAsteroid candidate in objects)
			{
				int serial = candidate.Serialnummer;
				if (AsteroidsHash.ContainsKey(serial)) 
				{
					collidingAsteroid = AsteroidsHash[serial] as CAsteroid;
					nextFrame = collidingAsteroid.HitShip;
					if (nextFrame > 0)
					{
						if (nextFrame < minFrame)
						{
							minFrame = nextFrame;
							targetNr = collidingAsteroid.Serialnummer;
							TargetData.ConsoleWriteLine("Kollision: [{0}]-{1}",targetNr,minFrame);
						}
					}
				}
			}
			return targetNr;
		}
		/// <summary>
		/// Collects asteroids with a positive HitShip, in the current Asteroids order.
		/// </summary>
		public static ArrayList getCollisionObjects()
		{
			ArrayList objects = new ArrayList(16);
			foreach (CAsteroid asteroid in Asteroids) 
			{
				if (asteroid.HitShip > 0)
				{
					objects.Add(asteroid);
				}
			}
			return objects;
		}
		/// <summary>
		/// Returns each asteroid with parent PSNR only once, because it is stamped with
		/// Internal_counter when returned and stamped asteroids are skipped on later calls.
		/// </summary>
		public static ArrayList getChildAsteroids(int PSNR)
		{
			ArrayList objects = new ArrayList(16);
			foreach (CAsteroid asteroid in Asteroids) 
			{
				if (asteroid.Parentnummer == PSNR)
				{
					if (asteroid.ParentInsertFrame == -1)
					{
						asteroid.ParentInsertFrame = Internal_counter;
						objects.Add(asteroid);
					}
				}
			}
			return objects;
		}
		public int getNextDrehung(int SNR)
		{
			return SNR;
		}
		public static void clearHitlist() {
			HitList.Clear();
		}
		/// <summary>
		/// Rebuilds HitList for the current frame. The saucer and any vanished asteroids are taken
		/// out first, the list is refilled from Asteroids, and collision threats move to the front.
		/// After that the saucer or the rotation and distance comparers decide the final order.
		/// </summary>
		public static void updateHitlist()
		{
			ArrayList tmpList = new ArrayList();
			ArrayList childList = new ArrayList();
			CAsteroid collidingAsteroid = null;
			CAsteroid tmpAsteroid = null;
			CAsteroid childAsteroid = null;
			max_shots = 4;
			int saucerDeltaDrehung = 0;
			int asteroidDeltaDrehung = 0;
			int tmpIndex = -1;
			int actSerial = 0;
			int actParent = 0;
			string tmpStr="";

			if (HitList.Count > 0)
			{
				tmpIndex = HitList.IndexOf(Saucer);
				if (tmpIndex > -1) {
					HitList.Remove(Saucer);
				}
			}
			if (HitList.Count > 0) 
			{
				for (int i = HitList.Count -1; i > -1; i--)
				{
					childAsteroid = HitList[i] as CAsteroid;
				    actSerial = childAsteroid.Serialnummer;
					actParent = childAsteroid.Parentnummer;
					// An asteroid missing from AsteroidsHash was removed by CleanUpAsteroids. Its
					// unstamped children, found through its Parentnummer, are appended and logged.
					if (!AsteroidsHash.ContainsKey(actSerial))
					{
						HitList.RemoveAt(i);
						if (childAsteroid.groesse != AsteroidGroesse.KLEIN)
						{
							childList = getChildAsteroids(actParent);
							tmpStr = "";
							foreach (CAsteroid child in childList)
							{
								tmpStr += string.Format("[{0}:{1}] ",child.Serialnummer,child.groesse);
								if (HitList.IndexOf(child) == -1)
									HitList.Add(child);
							}
							if (tmpStr.Length > 0)
								TargetData.ConsoleWriteLine("{2:00000}  [{0}] {1}",actSerial,tmpStr,Internal_counter);
						}
					}
				}
			}
			HitList.Clear();
			foreach (CAsteroid asteroid in Asteroids) 
			{
				HitList.Add(asteroid);
			}
			tmpList = getCollisionObjects();
			tmpList.Sort(compareCollisionHit);
			// Inserting backward at index 0 keeps the comparer order at the front. For example,
			// sorted A, B, C become A, B, C followed by the rest, and collidingAsteroid ends as A,
			// or null when there are no threats.
			for (int i = tmpList.Count-1; i > -1; i--)
			{
				collidingAsteroid = tmpList[i] as CAsteroid;
				if (HitList.IndexOf(collidingAsteroid) > -1)
					HitList.Remove(collidingAsteroid);
				HitList.Insert(0,collidingAsteroid);
			}
			if (Saucer.Saucer_Present)
			{
				if (collidingAsteroid != null)
				{
					// Rotation offsets are scaled by 1.5. For example, Saucer.HitDrehung 40 and
					// Ship.Drehung 20 give 30, so a lone threat with HitShip 45 lets the saucer go
					// first.
					saucerDeltaDrehung = Saucer.HitDrehung - Ship.Drehung;
					saucerDeltaDrehung = (int)(saucerDeltaDrehung*1.5);
					asteroidDeltaDrehung = collidingAsteroid.HitDrehung - Ship.Drehung;
					asteroidDeltaDrehung = (int)(asteroidDeltaDrehung*1.5);

					// With exactly one threat, the saucer goes first when the rock's HitShip is
					// larger than 1.5 times the saucer's rotation offset from the ship. The
					// reasoning is that the turn and shot at the saucer finish before that rock
					// arrives.
					if ((tmpList.Count == 1)&&(collidingAsteroid.HitShip > Math.Abs(saucerDeltaDrehung)))
						HitList.Insert(0,Saucer);
				}
				else
				{
					// With no threatening asteroid, the saucer always leads.
					HitList.Insert(0,Saucer);
				}
			}
			else if (HitList.Count == 0)
			{
				AsteroidGroesse lastGroesse = AsteroidGroesse.UNKNOWN;
				// Keeps the asteroids that share the size of the last element after sorting by
				// size, then adds the first of them by the distance comparer.
				Asteroids.Sort(compareAsteroidGroesse);
                childList.Clear();
				for (int i = Asteroids.Count -1; i > -1; i--)
				{
					tmpAsteroid = Asteroids[i] as CAsteroid;
					if (lastGroesse == 0)
						lastGroesse = tmpAsteroid.groesse;
					if (tmpAsteroid.groesse == lastGroesse)
						childList.Add(tmpAsteroid);
				}
				if (childList.Count > 0)
				{
					childList.Sort(compareAsteroidEntfernung);
					tmpAsteroid = childList[0] as CAsteroid;
					TargetData.ConsoleWriteLine("Asteroid [{0}]({1}) hinzugefügt",tmpAsteroid.Serialnummer,tmpAsteroid.groesse);
					HitList.Add(tmpAsteroid);
				}
			}
			else {
				// With several threats, the threat-first order stands unchanged.
				if (tmpList.Count > 1) return;
				if (tmpList.Count == 1) {
					collidingAsteroid =	tmpList[0] as CAsteroid;
					// A single threat keeps its front place when its HitShip is below the
					// threshold for its size: 50 for KLEIN, 60 for MITTEL and 70 for GROSS.
					// Otherwise the list is reordered with max_shots set to 3.
					if ((collidingAsteroid.groesse == AsteroidGroesse.KLEIN) 
						&&(collidingAsteroid.HitShip < 50)) return;
					if ((collidingAsteroid.groesse == AsteroidGroesse.MITTEL) 
						&&(collidingAsteroid.HitShip < 60)) return;
					if ((collidingAsteroid.groesse == AsteroidGroesse.GROSS) 
						&&(collidingAsteroid.HitShip < 70)) return;
					max_shots = 3;
				}
				HitList.Sort(compareAsteroidHitDrehung);
				if (HitList.Count >= 4)
					HitList.Sort(0,4,compareAsteroidEntfernung);
			}
		}
	}
}

/*
 * Orders CAsteroid objects for the non-generic sort routines that take an IComparer, each class
 * sorting ascending by one key: size, distance to the ship, angular gap between the hit rotation
 * and the ship's current rotation, collision value, or type. Every Compare casts both arguments
 * with as, and when either is null or not a CAsteroid it reports the pair as equal. Only the
 * rotation comparer reads shared state, CTargets.Ship.Drehung, so its order depends on the ship's
 * rotation when the sort runs.
 */
using System;
using System.Collections;

namespace pelteRix
{
	/// <summary>
	/// Vergleichsmethode zum sortieren der CAsteroid-Arrays nach Größe.
	/// </summary>
	public class CompareAsteroidGroesse:System.Collections.IComparer 
	{
		int System.Collections.IComparer.Compare(System.Object object_1,System.Object object_2)
		{
			CAsteroid asteroid_1;
			CAsteroid asteroid_2;

			asteroid_1 = object_1 as CAsteroid;
			asteroid_2 = object_2 as CAsteroid;

			if (asteroid_1 == null || asteroid_2 == null)
			{
				return 0;
			}
			
			// Smaller groesse returns -1, so after a sort the smallest asteroids come first.
			if (asteroid_1.groesse < asteroid_2.groesse)
			{
				return -1;
			}
			else if(asteroid_1.groesse == asteroid_2.groesse)
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}
	}

	/// <summary>
	/// Vergleichsmethode zum sortieren der CAsteroid-Arrays nach Entfernung.
	/// </summary>
	public class CompareAsteroidEntfernung:System.Collections.IComparer 
	{
		int System.Collections.IComparer.Compare(System.Object object_1,System.Object object_2)
		{
			CAsteroid asteroid_1;
			CAsteroid asteroid_2;

			asteroid_1 = object_1 as CAsteroid;
			asteroid_2 = object_2 as CAsteroid;

			if (asteroid_1 == null || asteroid_2 == null)
			{
				return 0;
			}
			
			// Ties only when the two distances are exactly equal, with no tolerance applied.
			if (asteroid_1.ShipDistance < asteroid_2.ShipDistance)
			{
				return -1;
			}
			else if(asteroid_1.ShipDistance == asteroid_2.ShipDistance)
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}
	}

	/// <summary>
	/// Vergleichsmethode zum sortieren der CAsteroid-Arrays nach dem Fadenwinkel
	/// </summary>
	public class CompareAsteroidHitDrehung:System.Collections.IComparer 
	{
		int System.Collections.IComparer.Compare(System.Object object_1,System.Object object_2)
		{
			CAsteroid asteroid_1;
			CAsteroid asteroid_2;

			asteroid_1 = object_1 as CAsteroid;
			asteroid_2 = object_2 as CAsteroid;

			if (asteroid_1 == null || asteroid_2 == null)
			{
				return 0;
			}

			CDrehung drehung_1 = asteroid_1.HitDrehung;
			CDrehung drehung_2 = asteroid_2.HitDrehung;

			// Takes the absolute difference from the ship's rotation: with the ship at 10, a
			// HitDrehung of 14 gives 4 and one of 3 gives 7, so the first sorts ahead.
			int diff_1 = System.Math.Abs(drehung_1 - CTargets.Ship.Drehung);
			int diff_2 = System.Math.Abs(drehung_2 - CTargets.Ship.Drehung);
			
			if (diff_1 < diff_2)
			{
				return -1;
			}
			else if(diff_1 == diff_2)
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}
	}

	/// <summary>
	/// Vergleichsmethode zum sortieren der CAsteroid-Arrays nach der kleinsten aller Kollisionssparten.
	/// </summary>
	public class CompareCollisionHit:System.Collections.IComparer 
	{
		int System.Collections.IComparer.Compare(System.Object object_1,System.Object object_2)
		{
			CAsteroid asteroid_1;
			CAsteroid asteroid_2;

			asteroid_1 = object_1 as CAsteroid;
			asteroid_2 = object_2 as CAsteroid;

			if (asteroid_1 == null || asteroid_2 == null)
			{
				return 0;
			}
			
			// Equal values tie, and so do two negative values, since a negative HitShip counts as
			// no collision whatever its size.
			if (asteroid_1.HitShip == asteroid_2.HitShip || (asteroid_1.HitShip < 0 && asteroid_2.HitShip < 0))
			{
				return 0;
			}
			// Astroid_1 ist kein Kollisionsasteroid
			else if (asteroid_1.HitShip < 0)
			{

				// Puts non-colliding asteroids after colliding ones, so every negative entry ends
				// up at the tail; a HitShip of 0 takes the colliding branches.
				return 1;
			}
			// Astroid_2 ist kein Kollisionsasteroid 
			else if (asteroid_2.HitShip < 0)
			{
				return -1;
			}
			// Asteroid_1 hat kleinere, positive Kollisionssparte.
			else if (asteroid_1.HitShip < asteroid_2.HitShip)
			{
				return -1;
			}
			else
			{
				// Both values are non-negative and unequal here, so 3 against 7 puts the 3 first.
				return 1;
			}
		}
	}

	/// <summary>
	/// Vergleichsmethode zum sortieren der CAsteroid-Arrays nach Asteroid-Type.
	/// </summary>
	public class CompareAsteroidType:System.Collections.IComparer 
	{
		int System.Collections.IComparer.Compare(System.Object object_1,System.Object object_2)
		{
			CAsteroid asteroid_1;
			CAsteroid asteroid_2;

			asteroid_1 = object_1 as CAsteroid;
			asteroid_2 = object_2 as CAsteroid;

			if (asteroid_1 == null || asteroid_2 == null)
			{
				return 0;
			}

			if (asteroid_1.type < asteroid_2.type)
			{
				return -1;
			}
			else if(asteroid_1.type == asteroid_2.type)
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}
	}
}

/*
 * Orders CAsteroid objects by ascending size enum value, for use with IComparer sorts; a null or
 * non-asteroid argument compares equal to anything.
 */
using System.Collections;


namespace pelteRix
{
	public class CompareAsteroidGroesse: IComparer
	{

		int IComparer.Compare(object object_1, object object_2)
		{
			CAsteroid asteroid1 = object_1 as CAsteroid;
			CAsteroid asteroid2 = object_2 as CAsteroid;

			if (asteroid1 == null || asteroid2 == null)
			{
				return 0;
			}

			if (asteroid1.groesse < asteroid2.groesse)
				return -1;
			if (asteroid1.groesse == asteroid2.groesse)
				return 0;

			return 1;
		}
	}
	
}

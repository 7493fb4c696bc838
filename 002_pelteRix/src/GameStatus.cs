/*
 * Holds one frame's parsed state; clear resets the counts and flags and puts a new object into
 * every asteroid, shot and saucer slot.
 */
namespace pelteRix
{
	public class GameStatus
	{
		public bool ship_present;
		public int ship_x, ship_y;
		public int ship_dx, ship_dy;
		public bool saucer_present;
		public int saucer_x, saucer_y;
		public int saucer_size;
		public int nasteroids, nshots;
		
		public Asteroid[] asteroids = new Asteroid[100];
		public int shot_count = 0;
		public Shot[] shots = new Shot[10];
		public Shot_new shots_new = new Shot_new();
		public Saucer_new[] saucer = new Saucer_new[1];

		public void clear()
		{
			ship_present = false;
			saucer_present = false;
			nasteroids = 0;
			nshots = 0;

			for(int i = 0; i < asteroids.Length; i++)
				asteroids[i] = new Asteroid();

			for(int i = 0; i < shots.Length; i++)
				shots[i] = new Shot();

			saucer[0] = new Saucer_new();
		}

		// Geschwindigkeiten -> Mittelwert aller eigenen Schuesse
		public double shot_speed = 0;
		private double shot_speed_lastValue = 0;
		public double delta_shot_speed;
		private double shot_absolute = 0;
		/// <summary>
		/// Keeps a running mean of every positive speed sample, publishes it to
		/// TargetData.shotSpeed and records its absolute change; e.g. samples 4 then 6 give means 4
		/// and 5, so delta_shot_speed becomes 1. Zero and negative samples are ignored.
		/// </summary>
		public void setShotSpeed(double new_Shot_speed)
		{
			if(new_Shot_speed > 0)
			{
				shot_absolute += new_Shot_speed;
				shot_speed = shot_absolute / ++shot_count;
				TargetData.shotSpeed = shot_speed;
				delta_shot_speed = shot_speed - shot_speed_lastValue;
				if(delta_shot_speed < 0) 
					delta_shot_speed = -delta_shot_speed;
				shot_speed_lastValue = shot_speed;
			}
		}
	}
}

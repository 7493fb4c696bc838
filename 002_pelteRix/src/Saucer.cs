using System;

namespace pelteRix
{
	/// <summary>
	/// Tracks one saucer across frames: accumulates the movement since the start, derives slope,
	/// intercept, direction and speed, and publishes a Target.
	/// </summary>
	public class Saucer
	{
		public int x;	// Aktuelle x-Position
		public int x1;	// alte x-Position 1 Frame früher
		public int x2;	// alte x-Position 2 Frames früher

		public int dx;  // Differenz x1 - x
		public int dx_new;	// neue Differenz x_new - x
		public int Radius;

		public int y;	// Aktuelle y-Position
		public int y1;	// alte y-Position 1 Frame früher
		public int y2;	// alte y-Position 2 Frames früher

		public int dy;	// Differenz y1 - y
		public int dy_new; // neue Differenz y_new - y

		public int fn;	// Frame number
		public int fn1;	// 1 Frame früher
		public int fn2; // Anzahl Frames gesamt
		public int dfn;	// Anzahl Frames zwischen letzten beiden Positionen

		public double m = 0;// Steigung
		public double b = 0;// Y-Achseabschnitt der Funktion y=mx + b
		public int internalCounter = 0; // Anzahl Aufrufe der Funktion setParameter

		public double determinate;

		public Punkt now_Position;
		public Punkt start_Position;

		private int ship_old_x = 0, ship_old_y = 0;
		public bool cls_directionDetected = false;
		public DIRECTION saucer_direction; // Richtung
		public double saucer_speed = 0;

		/// <summary>
		/// Resets all tracking for a newly seen saucer.
		/// </summary>
		public void set(int x, int y, int saucerSize, int frameNumber)
		{
			this.x = this.x1 = x;
			this.y = this.y1 = y;
			start_Position = new Punkt(x,y);
			now_Position = new Punkt(x,y);
			this.dy = this.dx = ship_old_y = ship_old_x = 0;
			this.fn = this.fn1 = frameNumber;
			this.fn2 = this.dfn = internalCounter = 0;
			saucer_speed = 0;
			this.b = this.m = 0;
			this.determinate = double.NaN;

			cls_directionDetected = false;

			// Sizes 0 and 15 give radius 40, 14 gives 20; any other value keeps the previous
			// radius.
			switch(saucerSize)
			{
				case 0:
					Radius = 40;
					break;
				case 15:
					Radius = 40;
					break;
				case 14:
					Radius = 20;
					break;
			}
			saucer_direction = DIRECTION.UNKNOWN;
		}

		public void setParameter(int new_x, int new_y, char frameNumber)
		{
			bool resetStartPosition = false;
			dx += (new_x - x);
			dy += (new_y - y);
			now_Position = new Punkt(new_x, new_y);
			
			// A jump of more than 500 in x or 350 in y is treated as crossing the screen edge. The
			// accumulated delta is corrected by 1024 or 768 and the start point moves to the new
			// position, e.g. x from 1020 to 4 is a step of -1016, corrected to +8.
			if(new_x - x > 500)
			{
				dx = dx - 1024;
				resetStartPosition = true;
			}
			else if(new_x - x < -500)
			{
				dx = dx + 1024;
				resetStartPosition = true;
			}

			if(new_y - y > 350)
			{
				dy = dy - 768;
				resetStartPosition = true;
			}
			else if(new_y -y < -350)
			{
				dy = dy + 768;
				resetStartPosition = true;
			}
			
			if(resetStartPosition == true)
			{
				if(start_Position != null)
				{
					start_Position.x_dbl = new_x;
					start_Position.y_dbl = new_y;		
				}
			}

			fn = frameNumber;

			// A negative frame difference gets 256 added, e.g. 250 then 2 gives 8.
			dfn = fn - fn1;
			if(dfn < 0) dfn += 256;
			fn2 += dfn;
			fn1 = fn;

			// Without any net movement, slope, direction and speed stay unchanged and no target is
			// sent; x and y still take the new position for the next step.
			if(dx == 0 && dy == 0)
			{
				x = new_x; y = new_y;
				return;
			}

			// Purely vertical motion gives a NaN slope, which also makes b NaN.
			if(dx == 0)
				m = double.NaN;
			else if(dy == 0)
				m = 0;
			else
				m = dy / (double)dx;

			internalCounter++;

			// Direction is fixed once, after more than five moving updates, and only set() clears
			// it. The value is UNKNOWN plus 8 or 4 for x and 1 or 2 for y.
			if(cls_directionDetected == false && internalCounter > 5)
			{
				saucer_direction = DIRECTION.UNKNOWN;
				
				if(dx > 0)
					saucer_direction += 8;
				else if(dx < 0)
					saucer_direction += 4;

				if(dy > 0)
					saucer_direction += 1;
				else if(dy < 0)
					saucer_direction += 2;

				cls_directionDetected = true;
			}
			
			// Speed is the total displacement since the start over the total frames, e.g. dx 30
			// and dy 40 over 10 frames gives 5 per frame.
			saucer_speed = Math.Sqrt(dx * dx + dy * dy) / fn2;

			// y = mx + b -> b = y - mx
			b = new_y - m * new_x;

			// x and y must hold the new position before the next call computes its step from them.
			x2 = x; y2 = y;
			x = new_x; y = new_y;

			setTarget();
		}

		/// <summary>
		/// Publishes nothing until the direction is known, so the first few updates send no target.
		/// </summary>
		public void setTarget()
		{
			if(!cls_directionDetected) return;

			Target target = new Target();
			target.object_x = x;
			target.object_y = y;
			target.object_speed = saucer_speed;
			target.object_radius = Radius;
			target.object_direction = saucer_direction;
			target.object_m = m;
			target.object_b = b;
			target.asteroidObject = AsteroidObject.Saucer;
			target.objectPosition_start = start_Position;
			target.objectPosition_now = now_Position;
			
			TargetData.setTargetData(ref target);
		}
			

		/// <summary>
		/// Side effect: replaces saucer_direction whenever the newly derived direction differs from
		/// it.
		/// </summary>
		private bool directionChanged()
		{
			bool d_change = false;
			DIRECTION new_direction;

			if(dx_new < 0)
				new_direction = DIRECTION.RIGHT_TO_LEFT;
			else
				new_direction = DIRECTION.LEFT_TO_RIGHT;

			if(dy_new < 0)
				new_direction += 4;
			else if (dy_new > 0)
				new_direction += 2;

			if(saucer_direction == new_direction)
				d_change = false;
			else
			{
				d_change = true;
				saucer_direction = new_direction;
			}
			return d_change;
		}




	}
}

using System;

namespace pelteRix
{
	/// <summary>
	/// Tracks one shot and measures its speed from positions in successive frames.
	/// </summary>
	public class Shot
	{
		public int x;	// Aktuelle x-Position
		public int x1;	// alte x-Position 1 Frame früher
		public int x2;	// alte x-Position 2 Frames früher
		public int dx;	// Differenz x vs. x2

		public int y;	// Aktuelle y-Position
		public int y1;	// alte y-Position 1 Frame früher
		public int y2;	// alte y-Position 2 Frames früher
		public int dy;	// Differenz y vs y2

		public int fn;	// Frame number
		public int fn1;	// 1 Frame früher
		public int fn2; // Anzahl Frames gesamt
		public int dfn;	// Anzahl Frames zwischen letzten beiden Positionen
		public double speed = 0;

		public void set(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public void set(int x, int y, int frameNumber)
		{
			this.x = this.x1 = this.x2 = x;
			this.y = this.y1 = this.y2 = y;
			this.fn = this.fn1 = frameNumber;
			this.fn2 = 0;
		}

		public void setParameter(int x, int y, char frameNumber)
		{
			this.x = x;
			this.y = y;
			fn = frameNumber;

			dfn = fn - fn1;
			// A smaller frame number than last time restarts the measurement instead of wrapping.
			if(dfn < 0)
			{
				fn1 = fn = frameNumber;
				fn2 = 0;
				speed = 0;
				x2 = this.x;
				y2 = this.y;
			}
			else
			{
				dx = this.x - x1;
				dy = this.y - y1;
				// A move of more than 20 on either axis since the last frame is taken as a
				// different shot, so the measurement restarts here.
				if (dx * dx > 400 || dy * dy > 400)
				{
					// Neuer Schuss
					speed = 0;
					fn2 = 0;
					x2 = this.x;
					y2 = this.y;
				}
				else
				{
					// aktuellen Schuss weiterfolgen
					fn2 += dfn;
					dx = this.x - x2;
					dy = this.y - y2;
					// Distance from the measurement start over the frames since then, e.g. 12
					// points in 3 frames gives 4.
					speed = Math.Sqrt(dx * dx + dy * dy) / fn2;
				}
			}
			x1 = x;
			y1 = y;
			fn1 = fn;
		}
	}
}

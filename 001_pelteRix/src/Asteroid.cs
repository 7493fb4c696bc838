using System;
using pelteRix;

namespace pelteRix
{
	/// <summary>
	/// Asteroid tracker that sums movement, handles screen wrap and derives line, direction and
	/// speed for TargetData.
	/// </summary>
	public class Asteroid
	{
		// ---------------------------------------------------------------------------------------------
		//		Methoden
		// ---------------------------------------------------------------------------------------------

		//		Methode: void set( int x, int y, int type, int sf, int frameNumber )
		//			x			:	x-Position des erkannten Asteroiden
		//			y			:	y-Position des erkannten Asteroiden
		//			type		:	7 und 6 sind immer vorhanden, 5 und 4 sind selten vorhanden
		//							"0 7 7 0" / "0 7 6 5" 	= groesster Asteroide ( Hitradius = 40 )
		//							"0 6 7 5"				= mittlerer Asteroide ( Hitradius = 20 )
		//							"0 7 7 6"				= kleiner Asteroide ( Hitradius = 8 )
		//			sf			:	15, 10		- normal fliegend
		//							0, 14		- Aufteilen
		//			frameNumber	:	aktuelle Framenummer
		//		Parameter fuer das erkannte Objekt als Erstes ist 
		//		x- und y-Position immer, type und sf manchmal gesetzt

		// ------------------------------------------------------------------------
		public void set( int x, int y, int type, int sf, int frameNumber, int asteroidNo )
		{
			this.x1 = this.x = x;
			this.y1 = this.y = y;
			this.start_Position = new Punkt( this.x, this.y );
			this.now_Position = new Punkt( this.x, this.y );
			this.asteroidNumber = asteroidNo;
			internalCounter = 1;
			this.type = type;
			this.sf = sf;
			this.cls_directionDetected = false;
			this.cls_collisionCourse = false;
			this.cls_movingCloser = false;
			this.dx = 0;
			this.dy = 0;
			this.asteroid_kumulate_speed_save = this.asteroid_kumulate_speed = 0;
			this.asteroid_speed2 = this.asteroid_speed = 0;
			this.collisionFrames = this.asteroid_speed_messure_counter = 0;
			this.ship_distance = this.last_ship_distance = 0;
			this.fn1 = this.fn = frameNumber;
			this.fn2 = this.dfn = 0;
			// Only flags 0, 15 and 14 set Radius; any other value leaves it unchanged.
			switch ( sf )
			{
				case 0:
					this.Radius = RADIUS_ASTEROID_GROSS;
					break;
				case 15:
					this.Radius = RADIUS_ASTEROID_MITTEL;
					break;
				case 14:
					this.Radius = RADIUS_ASTEROID_KLEIN;
					break;
			}
            target = new Target_new( x, y, frameNumber, FLUGOBJECT.Asteroid, this.Radius );
            target.radius = Radius;
        }
        // ------------------------------------------------------------------------
        public void setParameter(int new_x, int new_y, char frameNumber)
		{
			if( target == null)
			{
				return;
			}

			target.MoveTarget( new_x, new_y, frameNumber);
            TargetData.NewTargetObjects.Add(TargetData.NewTargetObjects.Keys.Count, target);

            bool startPointChange = false;

			// dx and dy add up the whole movement since start, not the last step.
			this.dx += new_x - this.x;
			this.dy += new_y - this.y;
			this.now_Position.x_int = new_x;
			this.now_Position.y_int = new_y;

			// Korrektur bei Bildschirmwechsel
			if( new_x - this.x > 500 )
			{
				this.dx -= 1024;
				startPointChange = true;
			}
			else if( new_x - this.x < -500 )
			{
				this.dx += 1024;
				startPointChange = true;
			}

			if( new_y - this.y > 350 )
			{
				this.dy -= 768;
				startPointChange = true;
			}
			else if( new_y - this.y < -350 )
			{
				this.dy += 768;
				startPointChange = true;
			}

			// After wrap-around the start position is moved to the new point so the start-to-now
			// line stays on screen.
			if( startPointChange )
			{
				this.start_Position.x_dbl = new_x;
				this.start_Position.y_dbl = new_y;
			}
			this.fn = frameNumber;
			this.dfn = this.fn - this.fn1;
			// Frame numbers wrap, a negative difference is corrected by 256.
			if (this.dfn < 0)
				this.dfn += 256;

			this.fn2 += this.dfn;
			this.fn1 = this.fn;
			
			// Without any movement no slope or speed can be derived, so the update stops here.
			if( dx == 0 && dy == 0 )
			{
				return;
			}

			// A vertical movement has no finite slope and is marked with NaN.
			if( dx == 0 )
				m = Double.NaN;
			else if( dy == 0)
				m = 0;
			else 
				m = dy / dx;

			internalCounter++;
			// Direction is fixed once after more than five updates, then kept for the asteroid's
			// life.
			if( !cls_directionDetected && internalCounter > 5 )
			{
				asteroid_Direction = DIRECTION.UNKNOWN;
				if( this.dx > 0 )
				{
					asteroid_Direction += (int)DIRECTION.LEFT_TO_RIGHT;
				}
				else if( this.dx < 0 )
				{
					asteroid_Direction += (int)DIRECTION.RIGHT_TO_LEFT;
				}
				
				if( this.dy > 0 )
				{
					asteroid_Direction += (int)DIRECTION.UP_DOWN;
				}
				else if( this.dy < 0 )
				{
					asteroid_Direction += (int)DIRECTION.DOWN_UP;
				}
				cls_directionDetected = true;
			}
			
			// Speed is the length of the summed movement over the summed frames. Example: dx 30,
			// dy 40 over 10 frames gives 5 per frame.
			this.asteroid_speed = Math.Sqrt( dx*dx + dy*dy) / this.fn2;
			this.asteroid_kumulate_speed += this.asteroid_speed;
            this.asteroid_speed2 = this.asteroid_kumulate_speed / internalCounter;
            this.b = new_y - ( m * new_x );
            this.x2 = this.x;
			this.y2 = this.y;
			this.x = new_x;
			this.y = new_y;
		}

        // ------------------------------------------------------------------------
        public void setTarget()
		{
			// Nothing is reported until the direction is known.
			if( !cls_directionDetected )
				return;

			Target target = new Target();
			target.object_x = x;																// x Asteroid
			target.object_y = y;																// y Asteroid
			target.object_speed = asteroid_speed;												// Asteroidspeed
            target.object_radius = Radius;
            target.object_direction = asteroid_Direction;										// Direction
			target.object_m = m;																// Steigung
			target.object_b = b;																// y-Schnitt
			target.asteroidObject = AsteroidObject.Asteroid;
			target.objectPosition_start = start_Position;
			target.objectPosition_now = now_Position;
			TargetData.setTargetData( ref target );
		}

        // ------------------------------------------------------------------------
		private const int RADIUS_ASTEROID_GROSS = 40;		// grosse Asteroid Radius
		private const int RADIUS_ASTEROID_MITTEL = 20;		// mittlere Asteroid Radius
		private const int RADIUS_ASTEROID_KLEIN = 8;		// kleine Asteroid Radius
		public int internalCounter = 1;							// number of internal values sum up during movement
        // ------------------------------------------------------------------------
        // Werte über alle Frames eines Asteroids gemittelt
        public int asteroidNumber;						// Astroidnummer
		public Target_new target;
		public Punkt start_Position;					// Startposition
		public Punkt now_Position;						// aktuelle Position
		public int x;										// x-Position
		public int y;										// y-Position
		public int type;									// Type des Asteroiden ( mehr bei hochfliegendem )
		public int sf;										// SPRITE_FLAGS ( LSB=SPRITE_ATTR0 .. MSB=SPRITE_ATTR1 )
		public int fn;										// Frame-Nummer der letzten Position ( Ganzzahl )
		public int fn1;										// Frame-Nummer der letzten Position ( Ganzzahl )
		public int fn2;										// Summe der Frames seit dem Start
		public int dfn;										// delta Frames
		public int Radius;
		public int shots_done;
		private int x1, x2, y1, y2;
		public double dx, dy;								// aufsummierte X- und Y-Bewegung
		private int ship_dx, ship_dy;
        // Geradengleichung
        public double m;									// Steigung der Geraden y = m * x + b
		public double b;									// konstante Verschiebung der Geraden y = m * x + b

        // Bresenham-Parameter
        private double a_d, b_d, c_d, p, q, h;					// Parameter fuer Bedingungsgleichung

        private int collisionFrames;						// Frame bis zum Zusammenstoss

		public int asteroid_speed_messure_counter;
		public double asteroid_speed, asteroid_speed2;
		public double ship_distance, last_ship_distance;
		public double closedDistance;
		public double calculated_y;

		public double asteroid_kumulate_speed_save;
		public double asteroid_kumulate_speed;

		private bool cls_directionDetected ;
		private bool cls_collisionCourse ;
		private bool cls_movingCloser ;
		public DIRECTION asteroid_Direction;
	}
}

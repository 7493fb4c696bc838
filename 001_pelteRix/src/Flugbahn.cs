/*
 * Tracks one flying object over successive frames and derives its route line, speed, travelled
 * distance and heading from the sightings. The constructor fixes the start point and frame. Each
 * Flugposition call feeds in a new sighting: the first call only records its frame, the second
 * creates the route line in set_speed, and speed and heading are computed from the third call on.
 * Positionssprung runs inside set_speed and shifts the stored points when a position jumps by more
 * than 100 units, so the route survives a wrap across the screen edge. Asteroids add up flight
 * time from the start, while saucers and the ship measure over a sliding window of recent frames.
 */
using System;

namespace pelteRix
{
	public class Flugbahn
	{
		// ---------------------------------------------------------------------------------------------
		//		Constructor(s)
		// ---------------------------------------------------------------------------------------------
        // ------------------------------------------------------------------------
        public Flugbahn( int x, int y, int start_frame, FLUGOBJECT flugobject )
		{
			cls_flugobject = flugobject;
			cls_start = new Punkt_new( x, y );
			cls_now = new Punkt_new( x, y );
			cls_last = new Punkt_new( x, y );
			cls_tmp = new Punkt_new( x, y );
			cls_flugbahn_initialisiert = cls_flugbahn_bekannt = false;
			cls_flugzeit = 0;
			// All three frame markers start at the construction frame; for a saucer or ship the
			// second call moves this value into cls_startFrame.
			cls_startFrame = cls_lastFrame = cls_nowFrame = start_frame;
		}
        // ------------------------------------------------------------------------
		public void Flugposition( int x, int y, int actual_Frame )
		{
            // Pruefung ob eine initiale Position schon gemessen wurde
            if (cls_flugbahn_initialisiert)
            {
                // Asteroids never reset cls_startFrame or cls_start, so their route keeps its
                // first origin. Saucers and ships slide the frame window one step per call, with
                // the start frame taking the previous last frame, and apply CopyToPoint between
                // cls_last and cls_start.
                switch (cls_flugobject)
                {
                    case FLUGOBJECT.Asteroid:
                        cls_lastFrame = cls_nowFrame;
                        cls_nowFrame = actual_Frame;
                        cls_now.Set(x, y, ref cls_tmp);
                        break;
                    case FLUGOBJECT.Saucer:
                        cls_startFrame = cls_lastFrame;
                        cls_lastFrame = cls_nowFrame;
                        cls_nowFrame = actual_Frame;
                        cls_last.CopyToPoint(cls_start);
                        cls_now.Set(x, y, ref cls_tmp);
                        break;
                    case FLUGOBJECT.Ship:
                        cls_startFrame = cls_lastFrame;
                        cls_lastFrame = cls_nowFrame;
                        cls_nowFrame = actual_Frame;
                        cls_last.CopyToPoint(cls_start);
                        cls_now.Set(x, y, ref cls_tmp);
                        break;
                    default:
                        break;
                }

                // set_speed has to run after the new position and frames are stored, because it
                // compares cls_now with cls_tmp. cls_flugbahn_bekannt is set only afterwards, so
                // set_speed sees false on its first run.
                set_speed();
				cls_flugbahn_bekannt = true;	// Positionsbestimmung OK
            }
			else
			{
				// The first sighting after construction only records its frame. The position stays
				// at the constructor's point, so no route exists yet.
				cls_nowFrame = actual_Frame;
				cls_flugbahn_initialisiert = true;
			}
		}

        // ------------------------------------------------------------------------
		private bool Positionssprung()
		{
			// A move of more than 100 units between cls_now and cls_tmp, which the preceding Set
			// call received by reference, counts as a jump. Start and last points are then moved
			// by the same offset, so the route keeps its direction across the wrap.
			bool result = cls_now.Distance( cls_tmp ) > 100;
			if ( result )
            {
                int delta_now_pos_x = cls_now.x - cls_tmp.x;
				int delta_now_pos_y = cls_now.y - cls_tmp.y;
				cls_last.Move(delta_now_pos_x, delta_now_pos_y);
                cls_start.Move(delta_now_pos_x, delta_now_pos_y);
				cls_last.CopyToPoint( cls_tmp );
			}
			else
				cls_tmp.CopyToPoint( cls_last );
			return result;
		}

        // ------------------------------------------------------------------------
		private void set_speed()
		{
			// Sprung_erkannt is public and keeps the result of the latest jump check.
			Sprung_erkannt = Positionssprung();
			// On the first measurement the line is created and the first frame interval counted;
			// speed and heading are computed only from the next call on.
			if ( cls_flugbahn_bekannt == false )
			{
				cls_Flugroute = new Gerade_new( cls_start, cls_now );
				// Example: last frame 250 and now frame 3 give (3 - 250 + 256) % 256 = 9 frames.
				cls_flugzeit = (cls_nowFrame - cls_lastFrame + 256) % 256;
				return;
			}

			cls_Flugroute.Set( cls_start, cls_now );

			switch ( cls_flugobject )
			{
				case FLUGOBJECT.Asteroid:
                    int flugzeit = cls_nowFrame - cls_lastFrame;
                    // Frame counter wraps, so a negative difference is corrected by 256.
                    if (flugzeit < 0)
                        flugzeit += 256;
                    cls_flugzeit += flugzeit;
					break;
				case FLUGOBJECT.Saucer:
                    // cls_startFrame lags two sightings behind cls_nowFrame here, so the flight
                    // time covers only the two most recent intervals.
                    cls_flugzeit = cls_nowFrame - cls_startFrame;
                    if (cls_flugzeit < 0)
                        cls_flugzeit += 256;
					break;
				case FLUGOBJECT.Ship:
                    cls_flugzeit = cls_nowFrame - cls_startFrame;
                    if (cls_flugzeit < 0)
                        cls_flugzeit += 256;
					break;
			}
			// Speed is the straight-line distance from cls_start to cls_now divided by the frame
			// count, for example 30 units over 10 frames gives 3. cls_flugdistanz instead adds up
			// each step from cls_last to cls_now.
			cls_geschwindigkeit = cls_start.Distance( cls_now ) / cls_flugzeit;
			cls_flugdistanz += cls_now.Distance( cls_last );

			cls_flugwinkel = TargetData.Winkel( cls_start , cls_now );
            // Heading change is only computed once a previous heading exists, NaN marks none yet;
            // it is taken the short way round.
            if (!double.IsNaN(cls_flugwinkel_alt))
            {
                cls_Winkel_Delta = Math.Abs(cls_flugwinkel_alt - cls_flugwinkel);
                if (cls_Winkel_Delta > 180)
                    cls_Winkel_Delta = 360 - cls_Winkel_Delta;
            }
            cls_flugwinkel_alt = cls_flugwinkel;
        }
		/* ---------------------------------------------------------------------------------------------
		 * Eigenschaften
		 * ------------------------------------------------------------------------------------------ */
        // ------------------------------------------------------------------------
        public FLUGOBJECT Flugobject { get { return cls_flugobject; } }
        // ------------------------------------------------------------------------
        public bool Flugbahn_bekannt { get { return cls_flugbahn_bekannt; } }
        // ------------------------------------------------------------------------
        public double Geschwindigkeit { get { return cls_geschwindigkeit; } }
        // ------------------------------------------------------------------------
        public double Flugdistanz { get { return cls_flugdistanz; } }
        // ------------------------------------------------------------------------
        public double Flugwinkel { get { return cls_flugwinkel; } }
        // ------------------------------------------------------------------------
        public Gerade_new Flugroute { get { return cls_Flugroute; } }
        // ------------------------------------------------------------------------
        public Punkt_new Startposition { get { return cls_start; } }
        // ------------------------------------------------------------------------
        public Punkt_new Aktuelleposition { get { return cls_now; } }
        /* ---------------------------------------------------------------------------------------------
		 * Attribute
		 * ------------------------------------------------------------------------------------------ */
		private double cls_flugwinkel_alt = double.NaN;
		/// <summary>
		/// Frame count used as the speed divisor: it is accumulated for asteroids and recomputed on
		/// each call for saucers and ships.
		/// </summary>
		private int cls_flugzeit;
		private int cls_startFrame;
		private int cls_lastFrame;
		private int cls_nowFrame;
		private double cls_geschwindigkeit;
		private double cls_flugwinkel;
		private double cls_Winkel_Delta;
		private double cls_flugdistanz;
		private Punkt_new cls_start;
		private Punkt_new cls_now;
		private Punkt_new cls_last;
		private Punkt_new cls_tmp;
		private Gerade_new cls_Flugroute;
		private bool cls_flugbahn_bekannt;
		private bool cls_flugbahn_initialisiert;
		public bool Sprung_erkannt;
		private FLUGOBJECT cls_flugobject;
	}
}

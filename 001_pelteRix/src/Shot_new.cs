using System.Collections;

namespace pelteRix
{
    /// <summary>
    /// Tracks up to 8 shots across frames by matching new screen points to the last known shot
    /// positions.
    /// </summary>
    public class Shot_new
    {
        // ---------------------------------------------------------------------------------------------
        //		Constructor
        // ---------------------------------------------------------------------------------------------
        public Shot_new()
        {
            cls_shots = new Target_Shot[MAX_SHOTS];
            help_Position = new Punkt_new(0, 0);
            delta_Frame = 0;
            for (int ix = 0; ix < MAX_SHOTS; ix++)
            {
                cls_shots[ix] = new Target_Shot();
                cls_shots[ix].is_active = false;
                cls_shots[ix].Fluglinie = new Gerade_new(0, 0, 100, 0);
            }

            tmpHash.Clear();
        }

        //		Methode: void set( int x, int y, int frameNumber )
        //			x			:	x-Position des erkannten Asteroiden
        //			y			:	y-Position des erkannten Asteroiden
        //			frameNumber	:	aktuelle Framenummer
        //		Parameter fuer dei erkannte Objekt als Erstes ist 
        //		die Flugbahn( True ) oder Flugbahn( False ) und x- und y-Position gesetzt

        // ------------------------------------------------------------------------
        public void set(int x, int y, int frameNumber)
        {
            // Framezaehler ist hochgezaehlt, test ob geplaettet wurde ??
            if (actual_frame != frameNumber)
            {
                actual_frame = frameNumber;
                // Frame numbers wrap; adding 256 after a negative difference keeps the step
                // positive. Example: 250 to 3 gives -247 + 256 = 9.
                delta_Frame = actual_frame - last_frame;
                if (delta_Frame < 0)
                {
                    delta_Frame += 256;
                }
            }

            // Packs the point into one key as x*1000 + y; this only unpacks correctly while y is
            // below 1000 and not negative.
            int pos_key = (x * 1000) + y;           // let point as int like [x=343 , y=533] = [343533]
            // The same screen point reported twice in a frame is stored once.
            if (!tmpHash.ContainsKey(pos_key))      // prueft, ob ein weiterer Punkt mit diesem Wert schon vorhanden ist, wenn nein, dann...
            {
                tmpHash.Add(pos_key, new_Position); // fuege aktuelles Point dem FlugobjektHash hinzu
            }

            last_frame = actual_frame;
        }

        // ------------------------------------------------------------------------
        public void endSet()
        {
            int sx, sy, key_1 = 0;
            double sDistance;
            bool point_found = false;
            tmpShots.Clear();

            // Speicherung der erkannten Flugobjekte (Objektverschmelzung)
            foreach (int key in tmpHash.Keys)
            {
                tmpShots.Add(key);
            }

            for (int ix = 0; ix < tmpShots.Count; ix++)
            {
                point_found = false;
                key_1 = (int)tmpShots[ix];
                sx = key_1 / 1000;                              // extract x-Position from tmpHashPoints
                sy = key_1 - (sx * 1000);                       // extract y-Position from tmpHashPoints
                help_Position.Set(sx, sy);

                for (int ixx = 0; ixx < MAX_SHOTS; ixx++)
                {
                    if (cls_shots[ixx].is_active && cls_shots[ixx].last_Position != null)
                    {
                        sDistance = help_Position.Distance(cls_shots[ixx].last_Position);
                        // A point belongs to an active slot when it moved less than 12 units per
                        // elapsed frame from that slot's last position; the first matching slot wins.
                        point_found = (sDistance / delta_Frame) < 12;
                        if (point_found)
                        {
                            setShotParameter(ixx, sx, sy);      // last_Position, now and next Position, speed ermitteln
                            tmpShots[ix] = -1;                  // make this point found
                            break;
                        }
                    }
                }
            }

            // Slots not updated in this frame are freed before unmatched points claim free slots.
            for (int ix = 0; ix < MAX_SHOTS; ix++)
            {
                if (cls_shots[ix].is_active)
                {
                    if (cls_shots[ix].actualframeNumber != actual_frame)    // Flugobjekt wurde nicht mehr erkannt, List it
                        cls_shots[ix].is_active = false;
                }
            }

            // uebrige abklappern ( found =false ) und schauen ob aktive Shots noch vorhanden sind 
            while (tmpShots.Count > 0)
            {
                if ((int)tmpShots[0] == -1)
                    tmpShots.RemoveAt(0);
                else
                {
                    key_1 = (int)tmpShots[0];
                    sx = key_1 / 1000;                          // extract x-Position from tmpHashPoints
                    sy = key_1 - (sx * 1000);                   // extract y-Position from tmpHashPoints
                    for (int ix = 0; ix < MAX_SHOTS; ix++)
                    {
                        if (!cls_shots[ix].is_active)
                        {
                            resetShot(ix, sx, sy);              // alle Shots ohne Flugposition resetten
                            break;
                        }
                    }
                    tmpShots.RemoveAt(0);
                }
            }
            // loesche tmpHashPoints fuer dieses Frame
            tmpHash.Clear();
        }

        // ------------------------------------------------------------------------
        private void setShotParameter(int shotNumber, int tmpX, int tmpY)
        {
            cls_shots[shotNumber].now_position.Set(tmpX, tmpY);
            cls_shots[shotNumber].actualframeNumber = actual_frame;
            cls_shots[shotNumber].is_active = true;
            // Frames add up from the shot's start so speed is the average from start_Position, not
            // the last step.
            cls_shots[shotNumber].deltaFrames += delta_Frame;

            // nach jedem Set
            cls_shots[shotNumber].speed = cls_shots[shotNumber].now_position.Distance(cls_shots[shotNumber].start_Position)
                                        / cls_shots[shotNumber].deltaFrames;

            // nach jedem 2ten Box-(Schuss)Set
            if (cls_shots[shotNumber].saucer_shot)
            {
                cls_shots[shotNumber].Fluglinie.Set(cls_shots[shotNumber].start_Position, 
                                                    cls_shots[shotNumber].now_position);
                // Only shots that began near the saucer are checked against a circle of radius 20
                // around the ship.
                cls_shots[shotNumber].hit_ship = cls_shots[shotNumber].Fluglinie.schneidet_Kreis(new Kreis(TargetData.shipPosition, 20)) >= 0;
                // Frames to impact: distance to ship minus 27, divided by speed.
                cls_shots[shotNumber].hit_frame = (int)(( cls_shots[shotNumber].now_position.Distance(TargetData.shipPosition) - TargetData.ship_radius)
                                                              / cls_shots[shotNumber].speed);

                if ((cls_shots[shotNumber].hit_ship))
                {
                    // A crossing line alone is not enough; the shot must also be getting closer to
                    // the ship since the last frame.
                    cls_shots[shotNumber].hit_ship = cls_shots[shotNumber].last_Position.Distance(TargetData.shipPosition)
                        > cls_shots[shotNumber].now_position.Distance(TargetData.shipPosition);
                    if ((cls_shots[shotNumber].hit_ship == true) && (cls_shots[shotNumber].hit_frame < 15))
                        TargetData.ConsoleWriteLine("Achtung Aufschlag Distanz{0:#.0} hit_Frame({1})",
                                            cls_shots[shotNumber].now_position.Distance(TargetData.shipPosition),
                                            cls_shots[shotNumber].hit_frame);
                }
            }
            // last_Position is updated last because the approach check above compares it with
            // now_position.
            cls_shots[shotNumber].last_Position.Set(tmpX, tmpY);
        }

        // ------------------------------------------------------------------------
        private void resetShot(int shotNumber, int x, int y)
        {
            cls_shots[shotNumber].start_Position = new Punkt_new(x, y);
            cls_shots[shotNumber].last_Position = new Punkt_new(x, y);
            cls_shots[shotNumber].now_position = new Punkt_new(x, y);
            cls_shots[shotNumber].next_Position = null;
            cls_shots[shotNumber].speed = 0;
            cls_shots[shotNumber].is_active = true;
            cls_shots[shotNumber].flugbahn = null;
            cls_shots[shotNumber].deltaFrames = 0;
            cls_shots[shotNumber].actualframeNumber = actual_frame;
            // A shot counts as a saucer shot if it first appears within 30 units of a present
            // saucer.
            cls_shots[shotNumber].saucer_shot = TargetData.saucerPresent &&
                                                (cls_shots[shotNumber].start_Position.Distance(TargetData.saucerPosition) < 30);
        }

        // ------------------------------------------------------------------------
        public Target_Shot[] shots { get { return cls_shots; } }

        // ------------------------------------------------------------------------
        private int last_frame;					// Framezaehler als Steuerung
        private int actual_frame;
        private int delta_Frame;
        private const int MAX_SHOTS = 8;
        private Target_Shot[] cls_shots;
        private ArrayList tmpShots = new ArrayList(MAX_SHOTS);
        private Hashtable tmpHash = new Hashtable(MAX_SHOTS);
        private Punkt_new new_Position;
        private Punkt_new help_Position;
    }
}

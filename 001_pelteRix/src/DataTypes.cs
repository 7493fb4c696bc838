/*
 * Defines the data records the program tracks between frames: points kept as both int and double,
 * records passed to the static TargetData, motion trackers for saucers and shots, a parser for
 * incoming frame packets, a builder for outgoing key packets, and a container for per-frame game
 * state. Saucer.set must run before Saucer.setParameter, which adds up displacement and elapsed
 * frame numbers to estimate slope, intercept, speed and a one-time direction, then publishes a
 * Target. Shot.setParameter does a similar speed estimate and restarts it when the frame counter
 * goes backwards or the position jumps. GameStatus.clear fills its arrays with fresh objects, and
 * setShotSpeed keeps a running average in TargetData.shotSpeed.
 */
using System;

namespace pelteRix
{
    public class Punkt
    {
        /// <summary>
        /// Each axis is stored twice, as int and as double; every setter updates both, so either
        /// form can be read after any write.
        /// </summary>
        private int cls_x_int;
        private int cls_y_int;

        private double cls_x_dbl;
        private double cls_y_dbl;

        public int x_int { get { return cls_x_int; } set { cls_x_int = value; cls_x_dbl = cls_x_int; } }
        public int y_int { get { return cls_y_int; } set { cls_y_int = value; cls_y_dbl = cls_y_int; } }

        /// <summary>
        /// Setting the double truncates toward zero for the int copy, e.g. -2.7 gives x_int -2
        /// while x_dbl keeps -2.7.
        /// </summary>
        public double x_dbl { get { return cls_x_dbl; } set { cls_x_dbl = value; cls_x_int = (int)cls_x_dbl; } }
        public double y_dbl { get { return cls_y_dbl; } set { cls_y_dbl = value; cls_y_int = (int)cls_y_dbl; } }

        public Punkt(int x, int y)
        {
            x_int = x;
            y_int = y;
        }

        public Punkt(double x, double y)
        {
            x_dbl = x;
            y_dbl = y;
        }

        /// <summary>
        /// Berechnung: Betrag des Verbindungsvektors
        /// </summary>
        public static double Distance(Punkt point1, Punkt point2)
        {
            // Euclidean distance on the double coordinates, e.g. (0,0) and (3,4) give 5.
            var x_dev = point1.x_dbl - point2.x_dbl;
            var y_dev = point1.y_dbl - point2.y_dbl;

            x_dev *= x_dev;
            y_dev *= y_dev;

            return Math.Sqrt(x_dev + y_dev);
        }

        /// <summary>
        /// Berechnung: Verschieben um Vektor (delta_x/Delta_y)
        /// </summary>
        public static Punkt DeltaPunkt(Punkt StartPunkt, int delta_x, int delta_y)
        {
            // Returns a new Punkt built from the double coordinates, so a fractional start keeps
            // its fraction and StartPunkt is left unchanged.
            return new Punkt(StartPunkt.x_dbl + delta_x, StartPunkt.y_dbl + delta_y);
        }

        /// <summary>
        /// Berechnung von 3 Punkten: Handelt es sich um einen Polygonzug, bei dem die Punkte hintereinander liegen
        /// </summary>
        public static bool _PunkteInReihenfolge(Punkt point1, Punkt point2, Punkt point3)
        {
            // Compares only the sign of each step per axis, and a zero step counts as
            // non-negative. For (0,0),(1,2),(3,2) both x steps and both y steps are non-negative,
            // giving true; for (0,0),(2,0),(1,0) the second x step is -1, giving false.
            bool xteil1 = point2.x_dbl - point1.x_dbl >= 0;
            bool yteil1 = point2.y_dbl - point1.y_dbl >= 0;

            bool xteil2 = point3.x_dbl - point2.x_dbl >= 0;
            bool yteil2 = point3.y_dbl - point2.y_dbl >= 0;

            return (xteil1 == xteil2 && yteil1 == yteil2);
        }
    }

    /// <summary>
    /// Plain value record; Saucer.setTarget fills some of the fields and passes it by ref to
    /// TargetData.setTargetData, and any fields not set keep their defaults.
    /// </summary>
    public struct Target
    {
        public AsteroidObject asteroidObject;

        public int delta_hit_frame;
        public int delta_Drehung;
        public int ship_collision_frame;

        public Drehungen hit_drehung_ship;

        public int object_x;
        public int object_y;

        public Punkt objectPosition_start;
        public Punkt objectPosition_now;
        public Punkt hit_point;

        public DIRECTION object_direction;

        public int object_radius;

        public double object_speed;
        public double object_distance;
        public double object_b;
        public double object_m;

        public int shots_done;

        public int asteroid_erreicht_Ziel;
        public int shot_erreicht_Ziel;
    }

    public class Drehungen
    {
        public int dx;
        public int dy;
        public int Nummer;

        public double m_Drehung;
        public double Winkel;

        public Gerade_new G1_Drehung { get { return cls_G1_Drehung; } set { cls_G1_Drehung = value; } }
        public Gerade_new G2_Drehung { get { return cls_G2_Drehung; } set { cls_G2_Drehung = value; } }

        /// <summary>
        /// Builds the line from the current ship position to that position shifted by G1_Drehung's
        /// dx/dy, converted to int. After the first call the same instance is updated through Set,
        /// so a reference kept from an earlier read changes with every read. G1_Drehung must be
        /// assigned before reading.
        /// </summary>
        public Gerade_new G1
        {
            get
            {
                tmp_x1 = TargetData.shipPosition.x_int;
                tmp_y1 = TargetData.shipPosition.y_int;

                tmp_x2 = tmp_x1 + (int)G1_Drehung.dx;
                tmp_y2 = tmp_y1 + (int)G1_Drehung.dy;

                if (cls_G1 == null)
                {
                    cls_G1 = new Gerade_new(tmp_x1, tmp_y1, tmp_x2, tmp_y2);
                }
                else
                {
                    cls_G1.Set(tmp_x1, tmp_y1, tmp_x2, tmp_y2);
                }

                return cls_G1;
            }
        }

        /// <summary>
        /// Same as G1 but uses G2_Drehung and its own cached instance cls_G2.
        /// </summary>
        public Gerade_new G2
        {
            get
            {
                tmp_x1 = TargetData.shipPosition.x_int;
                tmp_y1 = TargetData.shipPosition.y_int;

                tmp_x2 = tmp_x1 + (int)G2_Drehung.dx;
                tmp_y2 = tmp_y1 + (int)G2_Drehung.dy;

                if (cls_G2 == null)
                {
                    cls_G2 = new Gerade_new(tmp_x1, tmp_y1, tmp_x2, tmp_y2);
                }
                else
                {
                    cls_G2.Set(tmp_x1, tmp_y1, tmp_x2, tmp_y2);
                }

                return cls_G2;
            }
        }


        /// <summary>
        /// Scratch values shared by the G1 and G2 getters; each getter overwrites them before use.
        /// </summary>
        private int tmp_x1;
        private int tmp_x2;
        private int tmp_y1;
        private int tmp_y2;

        private Gerade_new cls_G1;
        private Gerade_new cls_G2;

        private Gerade_new cls_G1_Drehung;
        private Gerade_new cls_G2_Drehung;
    }

    public struct Drehung_Target
    {
        public int Drehung_Nummer;

        public double Winkel;
        public double Distance;

        public int P1_hit_P1;
        public int P4_hit_P6;
        public int P5_hit_P7;

        public int Zieldauer;
        public int Wartezeit;

        public bool Feuer_frei;
    }

    /// <summary>
    /// Objekt: Spaceship
    /// </summary>
    public class Saucer
    {
        public int x;
        public int x1;
        public int x2;
        public int dx;
        public int dx_new;

        public int Radius;

        public int y;
        public int y1;
        public int y2;
        public int dy;
        public int dy_new;

        public double m;
        public double b;
        public double determinate;

        public int fn;
        public int fn1;
        public int fn2;
        public int dfn;

        public int internalCounter;

        public Punkt now_Position;
        public Punkt start_Position;

        private int ship_old_x;
        private int ship_old_y;

        public bool cls_directionDetected;

        public DIRECTION saucer_direction;

        public double saucer_speed;

        /// <summary>
        /// Starts tracking at a new sighting: the position and frame number become the reference
        /// point, and the accumulated motion, frame count, slope, speed and direction are cleared.
        /// start_Position and now_Position are separate objects, so later in-place changes to the
        /// start do not touch the current position.
        /// </summary>
        public void set(int x, int y, int saucerSize, int frameNumber)
        {
            this.x = x1 = x;
            this.y = y1 = y;

            start_Position = new Punkt(x, y);
            now_Position = new Punkt(x, y);

            dx = dy = ship_old_x = ship_old_y = 0;

            fn = fn1 = frameNumber;
            dfn = fn2 = internalCounter = 0;

            saucer_speed = 0;

            b = m = 0;

            determinate = double.NaN;

            cls_directionDetected = false;

            // A size code not listed leaves Radius at its previous value.
            switch (saucerSize)
            {
                case 0x0E:
                    Radius = 20;
                    break;
                case 0x0F:
                    Radius = 40;
                    break;
                case 0x00:
                    Radius = 40;
                    break;
            }

            saucer_direction = DIRECTION.UNKNOWN;
        }

        public void setParameter(int new_x, int new_y, char frameNumber)
        {
            bool resetStartPosition = false;

            // dx/dy add up the displacement since set, not just the last step.
            dx += new_x - x;
            dy += new_y - y;

            now_Position = new Punkt(new_x, new_y);

            // A jump of more than half the span is taken as a wrap across the 1024-wide range,
            // e.g. x = 1000 and new_x = 10 give -990, and adding 1024 leaves a net step of +34.
            if (new_x - x > 500)
            {
                dx -= 1024;
                resetStartPosition = true;
            }
            else if (new_x - x < -500)
            {
                dx += 1024;
                resetStartPosition = true;
            }

            // Same wrap rule for y, with 350 as the threshold and a span of 768.
            if (new_y - y > 350)
            {
                dy -= 768;
                resetStartPosition = true;
            }
            else if (new_y - y < -350)
            {
                dy += 768;
                resetStartPosition = true;
            }

            // The start is moved in place; setTarget passes this same object as
            // objectPosition_start, so any Target built earlier also sees the new start.
            if (resetStartPosition && start_Position != null)
            {
                start_Position.x_dbl = new_x;
                start_Position.y_dbl = new_y;
            }

            fn = frameNumber;

            dfn = fn - fn1;

            // The frame number is one byte and wraps; adding 256 recovers the gap, e.g. fn1 = 250
            // and fn = 3 give 3 - 250 + 256 = 9.
            if (dfn < 0)
            {
                dfn += 256;
            }

            // fn2 adds up the frames elapsed since set and divides the speed below; fn1 becomes
            // this frame for the next gap.
            fn2 += dfn;
            fn1 = fn;

            // Without accumulated motion no slope or direction can be derived; m, b and speed keep
            // their old values, while x/y take the new position for the next step.
            if ((dx == 0) && (dy == 0))
            {
                x = new_x;
                y = new_y;
                return;
            }

            // Slope of the accumulated motion: NaN for purely vertical motion, 0 for horizontal,
            // otherwise dy/dx, e.g. dx = 4 and dy = -2 give -0.5.
            if (dx == 0)
            {
                m = double.NaN;
            }
            else if (dy == 0)
            {
                m = 0;
            }
            else
            {
                m = dy / (double)dx;
            }

            // The counter only grows on updates with non-zero accumulated motion, because the
            // early return above skips it.
            internalCounter++;

            // Direction is fixed once, after more than five moving updates, by adding a horizontal
            // flag value and a vertical flag value. For example dx > 0 and dy > 0 give 8 + 1 =
            // 0x09, which is the DIRECTION member LEFT_RIGHT_UP; a zero axis adds nothing.
            if ((!cls_directionDetected) && (internalCounter > 5))
            {
                saucer_direction = DIRECTION.UNKNOWN;

                if (dx > 0)
                {
                    saucer_direction += (int)DIRECTION.LEFT_TO_RIGHT;
                }
                else if (dx < 0)
                {
                    saucer_direction += (int)DIRECTION.RIGHT_TO_LEFT;
                }

                if (dy > 0)
                {
                    saucer_direction += (int)DIRECTION.UP_DOWN;
                }

                else if (dy < 0)
                {
                    saucer_direction += (int)DIRECTION.DOWN_UP;
                }

                cls_directionDetected = true;
            }

            // Average speed per frame, from the net displacement and the summed frame gaps, e.g.
            // dx = 30, dy = 40 and fn2 = 10 give 5.
            saucer_speed = Math.Sqrt(dx * dx + dy * dy) / fn2;

            // Intercept of the line through the new point with slope m; when m is NaN, b becomes
            // NaN as well.
            b = new_y - m * new_x;

            // x2/y2 keep the position from before this update.
            x2 = x;
            y2 = y;

            x = new_x;
            y = new_y;

            setTarget();
        }

        public void setTarget()
        {
            // Nothing is published until the direction has been fixed in setParameter.
            if (!cls_directionDetected) return;

            var t = new Target();

            t.object_x = x;
            t.object_y = y;

            t.object_speed = saucer_speed;

            t.object_radius = Radius;

            t.object_direction = saucer_direction;

            t.object_m = m;
            t.object_b = b;

            t.asteroidObject = AsteroidObject.Saucer;

            // Punkt is a class, so the Target holds the same objects as this tracker, not copies.
            t.objectPosition_start = start_Position;
            t.objectPosition_now = now_Position;

            TargetData.setTargetData(ref t);
        }
    }

    /// <summary>
    /// Schuß
    /// </summary>
    public class Shot
    {
        public int x;
        public int x1;
        public int x2;
        public int dx;

        public int y;
        public int y1;
        public int y2;
        public int dy;

        public int fn;
        public int fn1;
        public int fn2;
        public int dfn;

        public double speed;

        /// <summary>
        /// Sets the position only; the frame anchors and measurement are left as they were.
        /// </summary>
        public void set(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Makes the given position and frame the anchors for both the last-step check (x1/y1) and
        /// the speed measurement (x2/y2).
        /// </summary>
        public void set(int x, int y, int frameNumber)
        {
            x2 = x1 = this.x = x;
            y2 = y1 = this.y = y;

            fn1 = fn = frameNumber;

            fn2 = 0;
        }

        /// <summary>
        /// Positionsparameter
        /// </summary>
        public void setParameter(int x, int y, char frameNumber)
        {
            this.x = x;
            this.y = y;

            fn = frameNumber;

            dfn = fn - fn1;

            // A frame number lower than the previous one restarts the speed measurement from this
            // position.
            if (dfn < 0)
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

                // A step of more than 20 on either axis since the last update (square over 400)
                // also restarts the measurement, with speed 0.
                if (dx * dx > 400 || dy * dy > 400)
                {
                    speed = 0;
                    fn2 = 0;

                    x2 = this.x;
                    y2 = this.y;
                }
                else
                {
                    // Otherwise speed is the distance from the anchor x2/y2 over the frames since
                    // the anchor, e.g. anchor (100,100), now (106,108) and fn2 = 2 give 10 / 2 =
                    // 5.
                    fn2 += dfn;

                    dx = this.x - x2;
                    dy = this.y - y2;

                    speed = Math.Sqrt(dx * dx + dy * dy) / fn2;
                }
            }

            // The last-seen position and frame are always updated, so the next call measures a
            // single step.
            x1 = x;
            y1 = y;

            fn1 = fn;
        }
    }

    public class FramePacket
    {
        public byte[] vectorram = new byte[1026];
        public ushort[] vectorram2 = new ushort[513];
        public char frameno, ping;

        /// <summary>
        /// The input must hold at least 1026 bytes. Word 512 is made from the same two bytes that
        /// are read out below as frameno and ping.
        /// </summary>
        public static FramePacket FromByteArray(byte[] array)
        {
            var result = new FramePacket();

            int index = 0;

            for (; index < 513; index++)
            {
                // Each 16-bit word is stored little-endian, low byte first; 513 words read bytes 0
                // to 1025, and vectorram keeps the same bytes raw.
                result.vectorram2[index] = (ushort)(array[2 * index] + array[2 * index + 1] * 256);
                result.vectorram[2 * index] = array[2 * index];
                result.vectorram[2 * index + 1] = array[2 * index + 1];
            }

            result.frameno = (char)array[1024];
            result.ping = (char)array[1025];

            return result;
        }
    }

    public enum AsteroidGroesse
    {
        UNKNOWN = 0x00,
        KLEIN = 0x08,
        MITTEL = 0x14,
        GROSS = 0x28
    }

    public enum AsteroidObject
    {
        Asteroid = 0x01,
        Saucer = 0x02
    }

    public enum AsteroidType
    {
        UNKNOWN = 0x00,
        EINS = 0x01,
        ZWEI = 0x02,
        DREI = 0x03,
        VIER = 0x04
    }

    public enum SaucerGroesse
    {
        UNKNOWN = 0x00,
        MITTEL = 0x0A,
        GROSS = 0x19
    }

    /// <summary>
    /// Key state is a bit mask; only its low byte goes into the packet.
    /// </summary>
    public class KeysPacket
    {
        public int keys;

        const int KEY_HYPERSPACE = 0x01;
        const int KEY_FIRE = 0x02;
        const int KEY_THRUST = 0x04;
        const int KEY_RIGHT = 0x08;
        const int KEY_LEFT = 0x10;
        public char ping;

        public KeysPacket()
        {
            // The constructor and clear both start from 0x40, so that bit stays set while the key
            // bits are switched on and off.
            keys = 0x40;

            ping = (char)0;
        }

        public byte[] ToByteArray()
        {
            // Eight bytes: a fixed six-byte prefix, then keys and ping, each cut to their low
            // byte.
            return new byte[] { 0x63, 0x74, 0x6d, 0x61, 0x6d, 0x65, (byte)keys, (byte)ping };
        }

        public void clear()
        {
            keys = 0x40;
        }

        public void hyperspace(bool b)
        {
            if (b)
            {
                keys |= KEY_HYPERSPACE;
            }
            else
            {
                keys &= ~KEY_HYPERSPACE;
            }
        }

        public void fire(bool b)
        {
            if (b)
            {
                keys |= KEY_FIRE;
            }
            else
            {
                keys &= ~KEY_FIRE;
            }
        }

        public void thrust(bool b)
        {
            if (b)
            {
                keys |= KEY_THRUST;
            }
            else
            {
                keys &= ~KEY_THRUST;
            }
        }

        /// <summary>
        /// Left and right cannot both be set: switching one on clears the other. The nested call
        /// passes false, so it only clears a bit and does not recurse further.
        /// </summary>
        public void left(bool b)
        {
            if (b)
            {
                keys |= KEY_LEFT;
                right(false);
            }
            else
            {
                keys &= ~KEY_LEFT;
            }
        }

        public void right(bool b)
        {
            if (b)
            {
                keys |= KEY_RIGHT;
                left(false);
            }
            else
            {
                keys &= ~KEY_RIGHT;
            }
        }
    }

    /// <summary>
    /// Values act as bit flags: vertical 1 or 2 plus horizontal 4 or 8. Saucer.setParameter adds
    /// them together, and the combined members are those sums.
    /// </summary>
    public enum DIRECTION
    {
        UNKNOWN = 0x00,
        UP_DOWN = 0x01,
        DOWN_UP = 0x02,
        RIGHT_TO_LEFT = 0x04,
        RIGHT_LEFT_UP = 0x05,
        RIGHT_LEFT_DOWN = 0x06,
        LEFT_TO_RIGHT = 0x08,
        LEFT_RIGHT_UP = 0x09,
        LEFT_RIGHT_DOWN = 0x0A
    }

    public enum ShotType
    {
        UNKNOWN = 0x00,
        SHIP = 0x01,
        SAUCER = 0x02
    }

    public enum FLUGOBJECT
    {
        Asteroid = 0x04,
        Saucer = 0x02,
        Ship = 0x01,
        ShipShot = 0x8,
        SaucerShot = 0x10,
    }

    public struct Target_Shot
    {
        public Punkt_new start_Position;
        public Punkt_new last_Position;
        public Punkt_new now_position;
        public Punkt_new next_Position;

        public Drehungen drehung;
        public Flugbahn flugbahn;

        public Gerade_new Fluglinie;

        public double speed;

        public bool saucer_shot;
        public bool is_active;

        public bool hit_ship;

        public int actualframeNumber;
        public int deltaFrames;
        public int hit_frame;
    }
    
    public class GameStatus
    {
        public bool ship_present;
        public int ship_x;
        public int ship_y;
        public int ship_dx;
        public int ship_dy;

        public bool saucer_present;
        public int saucer_x;
        public int saucer_y;
        public int saucer_size;

        public int nasteroids;
        public int nshots;
        public int shot_count;

        /// <summary>
        /// The arrays start with null entries; clear must run before elements are used, and each
        /// clear replaces every tracker, dropping its state.
        /// </summary>
        public Asteroid[] asteroids = new Asteroid[100];
        public Shot[] shots = new Shot[10];
        public Shot_new shots_new = new Shot_new();
        public Saucer_new[] saucer = new Saucer_new[1];

        public double shot_speed;
        public double delta_shot_speed;

        private double shot_speed_lastValue;
        private double shot_absolute;

        /// <summary>
        /// shot_count and the running total are not reset here, so the shot speed average carries
        /// on across clears.
        /// </summary>
        public void clear()
        {
            ship_present = false;
            saucer_present = false;

            nasteroids = 0;
            nshots = 0;

            for (int i = 0; i < asteroids.Length; ++i)
            {
                asteroids[i] = new Asteroid();
            }

            for (int i = 0; i < shots.Length; ++i)
            {
                shots[i] = new Shot();
            }

            saucer[0] = new Saucer_new();
        }

        /// <summary>
        /// Running mean over every positive sample, with non-positive values ignored. Samples 4
        /// then 6 give means 4 and 5 and a delta of 1. The delta is the absolute change from the
        /// previous mean, and each new mean is also written to TargetData.shotSpeed.
        /// </summary>
        public void setShotSpeed(double new_Shot_speed)
        {
            if (new_Shot_speed > 0)
            {
                shot_absolute += new_Shot_speed;
                shot_speed = shot_absolute / ++shot_count;
                TargetData.shotSpeed = shot_speed;

                delta_shot_speed = shot_speed - shot_speed_lastValue;

                if (delta_shot_speed < 0)
                {
                    delta_shot_speed *= -1;
                }

                shot_speed_lastValue = shot_speed;
            }
        }
    }
}

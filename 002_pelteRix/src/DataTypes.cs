/*
 * Shared value types for the game logic: enums that tag flying objects, shot owners, object sizes
 * and flight directions, and plain structs that hold per-target and per-shot tracking data. Player
 * uses the size enums directly in its targeting and hyperspace decisions.
 */
namespace pelteRix
{
	public enum AsteroidObject
	{
		Asteroid=1,
		Saucer=2
	}
    public enum FLUGOBJECT 
    {
        Ship=1,
        Saucer=2,
        Asteroid=4,
        ShipShot=8,
        SaucerShot = 16
    }
    public enum SaucerGroesse 
	{
        UNKNOWN=0,
		MITTEL=10,
		GROSS=25
	}
    /// <summary>
    /// The numeric values are used as magnitudes. Player subtracts groesse*4 from a distance to
    /// favour bigger rocks, for example KLEIN gives 8*4 = 32 and GROSS gives 40*4 = 160.
    /// </summary>
    public enum AsteroidGroesse 
    {
        UNKNOWN=0,
        KLEIN=8,
        MITTEL=20,
        GROSS=40
    }
    public enum AsteroidType
    {
        UNKNOWN=0,
        EINS=1,
        ZWEI=2,
        DREI=3,
        VIER=4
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
    public enum ShotType { UNKNOWN=0, SHIP = 1, SAUCER = 2 }

    public enum DIRECTION 
    {
		UNKNOWN=0,
        UP_DOWN=1,
		DOWN_UP=2,

        RIGHT_TO_LEFT=4,
        RIGHT_LEFT_UP=5,
        RIGHT_LEFT_DOWN=6,

        LEFT_TO_RIGHT=8,
        LEFT_RIGHT_UP=9,
        LEFT_RIGHT_DOWN=10,
    }



    /// <summary>
    /// This is a struct, so assigning a Target copies every field rather than sharing one instance.
    /// </summary>
    public struct Target
    {
        //-----------	Target	-----------
        public AsteroidObject asteroidObject;


        //	Time / Frames
        public int delta_hit_frame;
        public int delta_Drehung;
        public int ship_collision_frame;

        public Drehungen hit_drehung_ship;


        //	Data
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
    public struct Target_Shot
    {
        //-----------	Target_shot	-----------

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

        //	Time / Frames

        public int actualframeNumber;
        public int deltaFrames;
        public int hit_frame;
    }




}

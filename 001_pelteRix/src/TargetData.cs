/*
 * Holds the shared static state for the ship, the saucer and the targets, and turns each target
 * into aiming or collision data. init must run first: it fills cls_DrehungHash with the 64
 * rotations built from cls_DrehPaare and creates the ship and saucer position objects that the
 * other methods use directly. Each ship update through setShipPosition stores the position, the
 * previous position and the frame number, computes the speed and empties the target and collision
 * tables. setShipDirection maps the ship's direction pair to its rotation number and angle.
 * setTargetData is then called once per target: a target on a collision course goes to
 * CollisionObjects, otherwise every rotation is tried for an intercept and usable shots go to
 * TargetObjects.
 */
using System;
using System.Collections;


namespace pelteRix {
    public static class TargetData {
        /// <summary>
        /// Rotation whose direction pair matched the last setShipDirection call; it stays unchanged
        /// when the lookup fails.
        /// </summary>
        private static Drehungen cls_drehung;

        /// <summary>
        /// Created in init and updated in place by setShipPosition; the collision and intercept
        /// calculations read it as the ship's centre.
        /// </summary>
        private static Punkt       cls_ship_Position;
        /// <summary>
        /// Created in init; setSaucerPosition moves this same object rather than replacing it.
        /// </summary>
        private static Punkt_new   cls_saucer_Position;
        private static bool        cls_saucer_present;
        
        /// <summary>
        /// Intercept candidates from setDrehungHitFrame, keyed by slack frames (target flight time
        /// minus shot flight time), or by 99999 for a saucer; emptied on every setShipPosition.
        /// </summary>
        private static Hashtable cls_TargetObjects   = new Hashtable();
        private static Hashtable cls_NewTargetObjects = new Hashtable();
        
        /// <summary>
        /// Keyed by Count + 1, so within one ship update the keys run 1, 2, 3 in the order
        /// setTargetData finds collisions.
        /// </summary>
        private static Hashtable cls_CollisionObjects = new Hashtable();
        private static Hashtable cls_SaucerObjects    = new Hashtable();

        /// <summary>
        /// Each rotation is stored twice, under the string "dx dy" of its raw table pair and under
        /// its number 1..64; key 65 also maps to rotation 1. Hashtable lets string and int keys
        /// share one table.
        /// </summary>
        private static Hashtable cls_DrehungHash       = new Hashtable();
        private static Hashtable cls_FlugWinkel        = new Hashtable();

        
        // Alle moeglichen Drehrichtungspaare im Uhrzeigersinn - Indexbeginn 0 -> INT_1
        private static int[,] cls_DrehPaare = new int[,] {{0,   152,  296,  440,  584,  720,  856,  976, 1088, 1192,
                                                            1280, 1360, 1416, 1472, 1504, 1528, 1536, 1528, 1504, 1472,
                                                            1416, 1360, 1280, 1192, 1088,  976,  856,  720,  584,  440,
                                                             296,  152,    0, -152, -296, -440, -584, -720, -856, -976,
                                                           -1088,-1192,-1280,-1360,-1416,-1472,-1504,-1528,-1536,-1528,
                                                           -1504,-1472,-1416,-1360,-1280,-1192,-1088, -976, -856, -720,
                                                            -584, -440, -296, -152},
                                                          { 1536, 1528, 1504, 1472, 1416, 1360, 1280, 1192, 1088,  976,
                                                            856,  720,  584,  440,  296,  152,    0, -152, -296, -440,
                                                           -584, -720, -856, -976,-1088,-1192,-1280,-1360,-1416,-1472,
                                                          -1504,-1528,-1536,-1528,-1504,-1472,-1416,-1360,-1280,-1192,
                                                          -1088, -976, -856, -720, -584, -440, -296, -152,    0,  152,
                                                            296,  440,  584,  720,  856,  976, 1088, 1192, 1280, 1360,
                                                           1416, 1472, 1504, 1528}};

        private static int cls_ship_Radius = 27;

        /// <summary>
        /// -1 means no position yet; on the first setShipPosition the previous coordinates take the
        /// new values, so both stored positions match.
        /// </summary>
        private static int cls_ship_x         = -1;
        private static int cls_ship_y         = -1;
        private static int cls_ship_x1         = -1;
        private static int cls_ship_y1         = -1;
        private static int cls_ship_dx     = -1;
        private static int cls_ship_dy     = -1;
        private static int cls_ship_dx1    = -1;
        private static int cls_ship_dy1    = -1;

        /// <summary>
        /// Stays -1 until setShipDirection finds a matching direction pair, then holds 1..64.
        /// </summary>
        private static int  cls_shipWinkelNumber = -1;
        
        /// <summary>
        /// Frame numbers arrive as char and wrap; setShipSpeed adds 256 when the difference goes
        /// negative.
        /// </summary>
        private static int cls_actualFrameNumber = -1;
        /// <summary>
        /// setShipSpeed only computes a speed when this is above 0, so the first frame update
        /// (still -1) leaves the speed unchanged.
        /// </summary>
        private static int cls_lastFrameNumber   = -1;
        /// <summary>
        /// Frames elapsed between the last two frame numbers, after wrap correction in
        /// setShipSpeed.
        /// </summary>
        private static int cls_frameRate         = 0;       
           
        private static double cls_shotSpeed        = 7.88;    // Pixel pro Frame

        private static double cls_shipSpeed        = 0;       // Pixel/Frame

        private static double cls_shipWinkel       = -1;     // Schiffswinkel

        /// <summary>
        /// Only the DrehungHash getter checks this flag; other members read cls_DrehungHash
        /// directly.
        /// </summary>
        private static bool initialized = false;

        /// <summary>
        /// getTargetDrehung starts its search this many rotation numbers below the first estimate
        /// and checks at most twice this many candidates.
        /// </summary>
        private static int cls_winkel_step = 2;
        /// <summary>
        /// Converts the radian result of Math.Atan2 to degrees once init sets it. While it is 0,
        /// every Winkel call returns 90, because 90 - 0 = 90.
        /// </summary>
        public static  double cls_bogenmass = 0;




        /// <summary>
        /// get = Dictionary target objects with chip collision frame
        /// </summary>
        public static Hashtable TargetObjects {
            get { return cls_TargetObjects; }
        }

        public static Hashtable NewTargetObjects {
            get { return cls_NewTargetObjects; }
        }

        public static Hashtable CollisionObjects {
            get { return cls_CollisionObjects; }
        }

        public static Hashtable SaucerObjects {
            get { return cls_SaucerObjects; }
        }

        /// <summary>
        /// get = Dictionary Flugwinkel
        /// </summary>
        public static Hashtable Flugwinkel {
            get { return cls_FlugWinkel; }
        }

        /// <summary>
        /// get = Dictionary DrehungHash
        /// </summary>
        public static Hashtable DrehungHash {
            get {
                // Only this getter initialises lazily; reading the table first through this
                // property also creates the position objects.
                if (initialized == false)
                    init();
                return cls_DrehungHash;
            }
        }

        /// <summary>
        /// get = x-Position des Schiffs
        /// </summary>
        public static int ship_x {
            get { return cls_ship_x;}
        }

        /// <summary>
        /// get = y-Position des Schiffs
        /// </summary>
        public static int ship_y {
            get { return cls_ship_y;}
        }

        /// <summary>
        /// get = x-Anteil der Schiffsrichtung
        /// </summary>
        public static int ship_dx { 
            get {return cls_ship_dx;}
        }
        
        /// <summary>
        /// get = y-Anteil der Schiffsrichtung
        /// </summary>
        public static int ship_dy {
            get {return cls_ship_dy;}
        }

        /// <summary>
        /// get = Schiffsradius
        /// </summary>
        public static int ship_radius {
            get {return cls_ship_Radius;}
        }




        /// <summary>
        /// Nummer des Schiffswinkels 1 .. 64
        /// </summary>
        public static int shipWinkelNumber {
            get {return cls_shipWinkelNumber;}
        }


        /// <summary>
        /// Der Winkel, in dem das Schiff fliegt.
        /// </summary>
        public static double shipWinkel {
            get {return cls_shipWinkel;}
        }

        public static int actualFrameNumberInt {
            get { return cls_actualFrameNumber;}
        }

        /// <summary>
        /// Die Nummer des zuletzt vom Spiel ausgefuegten Frames
        /// </summary>
        public static char actualFrameNumber {
            get { return (char)cls_actualFrameNumber;}
            // The old frame number moves into cls_lastFrameNumber before the new one is stored, so
            // the two fields always hold the last two assigned values for setShipSpeed.
            set { cls_lastFrameNumber   = cls_actualFrameNumber;
                  cls_actualFrameNumber = value;
            }
        }

        /// <summary>
        /// Geschwindigkeit eines Schusses  -> 7,88 Pixel pro Frame
        /// </summary>
        public static double shotSpeed {
            get {return cls_shotSpeed;}
            set {cls_shotSpeed = value;}
        }

        /// <summary>
        /// Geschwindigkeit des eigenen Schiffs
        /// </summary>
        public static double shipSpeed {
            get { return cls_shipSpeed;}
            set { cls_shipSpeed = value;}
        }


        public static Punkt shipPosition {
            get { return cls_ship_Position;}
        }

        public static Punkt_new saucerPosition {
            get { return cls_saucer_Position;}
        }

        public static bool saucerPresent {
            get {return cls_saucer_present;}
            set {cls_saucer_present = value;}
        }

        
        /// <summary>
        /// distance and collision between asteroid and own ship
        /// </summary>
        /// <param name="target"></param>
        public static void  setTargetData(ref Target target) {
            // getTargetDrehung must run before setShipCollisionFrame, because setDeltaHitFrame
            // reads target.hit_drehung_ship; the distance must be set first because the collision
            // frame is derived from it.
            bool shipCollisionExist = false;
            int deltaX;
            int deltaY;

            deltaX = cls_ship_x - target.object_x;
            deltaY = cls_ship_y - target.object_y;
            // Integer differences; for example deltaX 30 and deltaY 40 give a distance of 50.
            target.object_distance = Math.Sqrt((deltaX * deltaX) + (deltaY * deltaY));

            getTargetDrehung(ref target);

            shipCollisionExist = setShipCollisionFrame(ref target);
            if (shipCollisionExist) {
                // A target on a collision course is recorded only here and gets no intercept
                // search.
                cls_CollisionObjects.Add(cls_CollisionObjects.Keys.Count + 1, target);
                return;
            }
            setDrehungHitFrame(target);
        } //-- setTargetData --


        /// <summary>
        /// liefert die Frame-Anzahl bis zur Kollision mit dem Schiff
        /// target.ship_collision_frame 
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static bool setShipCollisionFrame(ref Target target) {
            bool collisionExists = false;
            double collisionPoint;
            // Growing the ship circle by the target's radius means a flight line that meets this
            // circle passes within touching distance of the ship.
            int targetSumRadius = cls_ship_Radius + target.object_radius;

            Kreis ship_circle = new Kreis(cls_ship_Position, targetSumRadius);
            Gerade targetFlugBahn = new Gerade(target.objectPosition_start, target.objectPosition_now);
            // Uses the target's infinite flight line through start and now; a result >= 0 means
            // the line touches the circle. A target moving away from the ship does not count.
            collisionPoint = targetFlugBahn.schneidet_Kreis(ship_circle);
            // The sum is the dot product of the ship-minus-target vector with the flight line's
            // dx, dy. For example, ship at (100,0), target now at (0,0) with dx 5, dy 0 gives 500,
            // so it counts; with dx -5 it gives -500.
            if (collisionPoint >= 0 && (cls_ship_Position.x_dbl - target.objectPosition_now.x_dbl) * targetFlugBahn.dx
                                     + (cls_ship_Position.y_dbl - target.objectPosition_now.y_dbl) * targetFlugBahn.dy >= 0) {
                collisionExists = true;
                // Centre-to-centre distance over speed, truncated: distance 100 at speed 3 gives
                // frame 33.
                target.ship_collision_frame = (int)(target.object_distance / target.object_speed);

                // Die Zeitdifferenz, in der das Ziel das Schiff tangiert.  
                setDeltaHitFrame(ref target);
            }
            return collisionExists;
        }


        /// <summary>
        ///    Wenn das Schiff sich in Richtung des Objektes bewegt, kommt es 
        ///    dem Objekt dann zu nahe?
        /// </summary>
        /// <param name="target"></param>
        private static void setDeltaHitFrame(ref Target target) {
            double collisionPointExist;

            // Offsets the ship position by the chosen rotation's dx, dy, so the line below starts
            // at the ship and points along that rotation.
            double x = target.hit_drehung_ship.dx + cls_ship_Position.x_dbl;
            double y = target.hit_drehung_ship.dy + cls_ship_Position.y_dbl;

            Punkt shipFluchtLinienPunkt = new Punkt(x, y);
            
            Gerade shipFluchtLinie = new Gerade(cls_ship_Position, shipFluchtLinienPunkt);
            // Unlike the collision test, this circle uses only the target's own radius.
            Kreis objektKreis = new Kreis(target.objectPosition_now, target.object_radius);
            collisionPointExist = shipFluchtLinie.schneidet_Kreis(objektKreis);
            // A negative result means the line along the chosen rotation misses the target circle,
            // which is recorded as 1; a line that meets it is recorded as -1.
            if (collisionPointExist < 0) // -1
                target.delta_hit_frame = 1;                              // Zeit fuer eine Korrektur
            else
                target.delta_hit_frame = -1;                             // Keine Korrektur moeglich
        } //-- setDeltaHitFrame --


        private static void setDrehungHitFrame(Target target) {
            Punkt schnittpunkt;
            Punkt shipFluchtLinienPunkt;
            Gerade       targetFlugLinie;
            Gerade       drehungFlugLinie;
            Drehungen    drehung;
            int drehungsnummer;
            int delta_Winkel, target_flugzeit, schuss_flugzeit;
            Target bestesZiel;
            double rest;
            int alt_Drehung;
            Kreis targetKreis;
            
            // Flight line through the target's start and current position; it is shared by all 64
            // rotation lines below.
            targetFlugLinie   = new Gerade(target.objectPosition_start, target.objectPosition_now);
            // Keys 1..64 only, so the extra key 65 is never visited and rotation 1 is tried once.
            for (drehungsnummer = 1; drehungsnummer < 65; drehungsnummer++) {
                if (cls_DrehungHash.ContainsKey(drehungsnummer)) {
                    drehung = (Drehungen)cls_DrehungHash[drehungsnummer];

                    shipFluchtLinienPunkt = Punkt.DeltaPunkt(cls_ship_Position, drehung.dx, drehung.dy);
                    drehungFlugLinie =  new Gerade(cls_ship_Position, shipFluchtLinienPunkt);
                    // The bounds 1024 and 768 are passed to the intersection call together with
                    // the two lines.
                    schnittpunkt =   drehungFlugLinie.schneidet_Gerade(targetFlugLinie, 1024, 768);
                    // A crossing point counts only if it passes both the target line's
                    // Punkt_verlaengert_Gerade check and the rotation line's Punkt_auf_Gerade
                    // check.
                    if (schnittpunkt == null || targetFlugLinie.Punkt_verlaengert_Gerade(schnittpunkt) == false || drehungFlugLinie.Punkt_auf_Gerade(schnittpunkt) == false)
                        continue;
                    else {
                        // Both flight times are truncated to whole frames, so the slack below is
                        // an integer number of frames.
                        target_flugzeit = (int)(Punkt.Distance(target.objectPosition_now, schnittpunkt)/ target.object_speed);
                        schuss_flugzeit = (int)(Punkt.Distance(cls_ship_Position, schnittpunkt) / cls_shotSpeed);
                        // Wraps the turn into -32..31 steps. Example: rotation 2 with the ship at
                        // 62 gives -60, plus 64 gives 4 steps forward instead of 60 back.
                        delta_Winkel = drehungsnummer - shipWinkelNumber;
                        while (delta_Winkel < -32)
                            delta_Winkel = delta_Winkel + 64;
                        while (delta_Winkel >31)
                            delta_Winkel = delta_Winkel - 64;

                        // Positive slack means the shot reaches the crossing point before the
                        // target; zero or negative slack drops this rotation.
                        rest = target_flugzeit - schuss_flugzeit;
                        if (rest > 0) {
                            // Requires the slack in frames to be at least the number of
                            // rotation steps, whichever way the ship turns.
                            if (rest < Math.Abs(delta_Winkel))
                                continue;
                            else {
                                bestesZiel = new Target();
                                bestesZiel.hit_drehung_ship          = drehung;
                                bestesZiel.objectPosition_now        = target.objectPosition_now;
                                bestesZiel.object_speed = target.object_speed;
                                bestesZiel.object_radius = target.object_radius;
                                bestesZiel.hit_point             = schnittpunkt;
                                bestesZiel.delta_Drehung             = delta_Winkel;
                                bestesZiel.asteroid_erreicht_Ziel    = target_flugzeit;
                                bestesZiel.shot_erreicht_Ziel        = schuss_flugzeit;
                                bestesZiel.delta_hit_frame          = target_flugzeit - schuss_flugzeit;
                                // For a saucer the first usable rotation in numbering order wins
                                // and the search ends. Hashtable.Add throws if 99999 is already
                                // present, so there can be only one saucer entry between clears.
                                if (target.asteroidObject == AsteroidObject.Saucer) {
                                    cls_TargetObjects.Add(99999, bestesZiel);
                                    return;
                                }
                            
                                // Flugbahn des Targets mit Objekt-Ziel-Flugbahn auf Kollision pruefen
                                if (bestesZiel.delta_hit_frame < 35) {
                                    targetKreis =  new Kreis(bestesZiel.objectPosition_now, bestesZiel.object_radius);
                                    if (Gerade.Schnittpunkte_Gerade_mit_Kreis(drehungFlugLinie, targetKreis) != null) {
                                        bestesZiel.delta_hit_frame = 0;
                                    }
                                    // Per slack value only the rotation with fewer steps to
                                    // turn, either way, is kept.
                                    if (cls_TargetObjects.ContainsKey(bestesZiel.delta_hit_frame)) {
                                        alt_Drehung = ((Target)cls_TargetObjects[bestesZiel.delta_hit_frame]).delta_Drehung;
                                        // Strict comparison, so on equal turn counts the earlier
                                        // entry stays; entries from different targets in the same
                                        // update compete for the same keys.
                                        if (Math.Abs(bestesZiel.delta_Drehung) < Math.Abs(alt_Drehung)) {
                                            cls_TargetObjects.Remove(bestesZiel.delta_hit_frame);
                                            cls_TargetObjects.Add(   bestesZiel.delta_hit_frame, bestesZiel);
                                        }
                                    } else {
                                        cls_TargetObjects.Add(bestesZiel.delta_hit_frame, bestesZiel);    
                                    }
                                }                               
                            }
                        }
                    }
                }
            }
        }

    
        /// <summary>
        /// Winkel - von senkrecht nach oben - im Uhrzeigersinn
        ///                0
        ///      270  ls        180
        ///               90
        /// </summary>
        /// <param name="start"></param>
        /// <param name="ziel"></param>
        /// <returns></returns>
        public static double Winkel(Punkt start, Punkt ziel) {
            // Maps Atan2 degrees, which fall in (-180, 180], onto a 0..360 circle. Example: dx 1,
            // dy 0 gives 0°, then 90; dx -1, dy 0 gives 180°, then 450 - 180 = 270; dx 0, dy 1
            // gives 0.
            double dx;
            double dy;
            double deltaWinkel;

            dx = ziel.x_dbl - start.x_dbl;
            dy = ziel.y_dbl - start.y_dbl;

            deltaWinkel = Math.Atan2(dy, dx) * cls_bogenmass;
            if (deltaWinkel <= 90)
                deltaWinkel = 90 - deltaWinkel;
            else
                deltaWinkel = 450 - deltaWinkel;

            return deltaWinkel;
        }

        /// <summary>
        /// Same mapping as the Punkt overload, for Punkt_new arguments.
        /// </summary>
        public static double Winkel(Punkt_new start, Punkt_new ziel) {
            double dx;
            double dy;
            double deltaWinkel;

            dx = ziel.x_dbl - start.x_dbl;
            dy = ziel.y_dbl - start.y_dbl;

            deltaWinkel = Math.Atan2(dy, dx) * cls_bogenmass;
            if (deltaWinkel <= 90)
                deltaWinkel = 90 - deltaWinkel;
            else
                deltaWinkel = 450 - deltaWinkel;

            return deltaWinkel;
        }

        /// <summary>
        /// Same mapping, applied to the point's own coordinates as a vector from 0,0.
        /// </summary>
        public static double Drehwinkel(Punkt_new target_point) {
            double deltaWinkel;

            deltaWinkel = Math.Atan2(target_point.y_dbl, target_point.x_dbl) * cls_bogenmass;

            if (deltaWinkel <= 90)
                deltaWinkel = 90 - deltaWinkel;
            else
                deltaWinkel = 450 - deltaWinkel;

            return deltaWinkel;
        } //--Drehwinkel --


        /// <summary>
        /// Die Drehung (mit Kordinatenabschnitt), bei der der Flugwinkel speziell dem Flugwinkel im Winkelsystem entspricht.
        /// </summary>
        /// <param name="Winkel1"></param>
        /// <returns></returns>
        public static Drehungen getDrehung(double Winkel1) {
            Drehungen d;
            double oldWinkel, deltaWinkel = 360;
            // First guess two numbers below the scaled angle. Example: 90° gives (int)(16) - 2 =
            // 14; 5° gives 0 - 2 = -2, which the loop wraps to 62.
            int drehungReal = (int)(Winkel1 / 360 * 64) - 2;
            int drehungZiel = drehungReal;
            // Walks upward and stops the first time the difference stops shrinking; drehungReal
            // keeps the last number that improved. Because the table lookup below is unguarded,
            // init must have filled cls_DrehungHash first.
            do {
                if (drehungZiel > 64) {
                    drehungZiel = 1;
                }
                else if (drehungZiel < 1) {
                    drehungZiel += 64;
                }

                oldWinkel = deltaWinkel;
                d = (Drehungen)cls_DrehungHash[drehungZiel];
                deltaWinkel = Winkel1 - d.Winkel;
                // Folds differences across 0/360: a target of 359° against a rotation at 2° gives
                // 357, then -3, then 3.
                if (deltaWinkel > 300)
                    deltaWinkel = deltaWinkel - 360;
                if (deltaWinkel < -300)
                    deltaWinkel = deltaWinkel + 360;
                deltaWinkel = Math.Abs(deltaWinkel);
                if (deltaWinkel < oldWinkel)
                    drehungReal = drehungZiel;
                drehungZiel++;
            } while (deltaWinkel < oldWinkel);

            d = (Drehungen)cls_DrehungHash[drehungReal];
            return d;
        } //-- getDrehung --


        /// <summary>
        /// Liefert die Flughandlung, die am naechsten am Flugwinkel liegt. 
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        private static Drehungen getTargetDrehung(ref Target target) {
            Drehungen drehung = new Drehungen();
            double x, y;
            double winkelDiff = 360;
            double diff;
            double hitWinkel, shipWinkel;
            double deltaWinkel;

            // Uses the int coordinate fields, while the Winkel call below uses the position
            // objects.
            x = target.object_x - cls_ship_x;
            y = target.object_y - cls_ship_y;
        
            shipWinkel = Math.Atan2(y, x) * cls_bogenmass;
            if (shipWinkel <= 90)
                shipWinkel = 90 - shipWinkel;
            else
                shipWinkel = 450 - shipWinkel;

            deltaWinkel = Winkel(cls_ship_Position, target.objectPosition_now);
            // A mismatch between the two angle calculations only prints a line; shipWinkel is used
            // either way.
            if (shipWinkel != deltaWinkel) 
                Console.WriteLine(String.Format("<getTargetDrehung> Winkel: {0:#.000} - {1:#.000}", shipWinkel, deltaWinkel));


            // Scales degrees to rotation numbers offset by 1. Example: 90° gives 16 + 1 = 17.
            // Angles in 0..360 give numbers 1..64 after truncation.
            hitWinkel = shipWinkel / 360 * 64 + 1;
            int winkelSchuss, winkelRechts, winkelLinks;
            winkelSchuss = (int)hitWinkel;
            
            if (!cls_DrehungHash.ContainsKey(winkelSchuss))
                Console.WriteLine(String.Format("Fehler in getTargetDrehung: Winkel {0} nicht gefunden", winkelSchuss));
            else {
                winkelRechts = winkelSchuss;
                // Starts cls_winkel_step numbers lower, wrapping below 1 onto the top of the
                // range: 1 - 2 = -1, then -1 + 64 = 63.
                winkelLinks  = winkelSchuss - cls_winkel_step;
                if (winkelLinks < 1)
                    winkelLinks = winkelLinks + 64;
                for (int step = 0; step < cls_winkel_step * 2; step++) {
                    drehung = (Drehungen)cls_DrehungHash[winkelLinks];
                    // The first candidate always beats the start value of 360, because the folded
                    // difference is at most 180, so winkelRechts is always reassigned.
                    diff = Math.Abs(shipWinkel - drehung.Winkel);
                    if (diff > 180)
                        diff = 360 - diff;
                    // Stops as soon as the difference, taken the short way round, stops shrinking.
                    if (!(diff < winkelDiff))
                        break;
                    winkelDiff = diff;
                    winkelRechts = winkelLinks;
                    winkelLinks = winkelLinks + 1;
                    if (winkelLinks == 65) {
                        winkelLinks = 1;
                    }
                }
                drehung = (Drehungen)cls_DrehungHash[winkelRechts];
                // setTargetData ignores the return value and reads only this field; when the
                // number is missing, the field keeps its earlier value.
                target.hit_drehung_ship = drehung;
            }
            return drehung;
        }
    

        public static bool init() {
            Drehungen drehung;
            string drehpaar_str;
            double drehpaar_dx, drehpaar_dy;

            cls_bogenmass = 57.29577951308232;
            
            cls_ship_Position  = new Punkt(0, 0);
            cls_saucer_Position = new Punkt_new(0, 0);
            cls_saucer_present = false;

            for (int i = 0; i < 64; i++) {
                drehung = new Drehungen();
                drehung.Nummer = i + 1;
                drehung.dx = TargetData.cls_DrehPaare[0, i];
                drehung.dy = TargetData.cls_DrehPaare[1, i];
                // The key uses the raw pair before a zero is replaced below, so setShipDirection
                // can find it with the ship's reported dx, dy.
                drehpaar_str = drehung.dx.ToString() + " " + drehung.dy.ToString();
                drehpaar_dx = drehung.dx;
                drehpaar_dy = drehung.dy;

                // Replacing one zero component with 1 gives both lines below finite, nonzero
                // slopes: a pair with dx 0 otherwise gives a line with NaN slope, and one with dy
                // 0 gives slope 0.
                if (drehung.dx == 0)
                    drehung.dx = 1;
                else if (drehung.dy == 0)
                    drehung.dy = 1;
                    
                drehung.G1_Drehung = new Gerade_new(0, 0, drehung.dx, drehung.dy);
                // Second line through the origin along (-dy, dx), the first direction turned by a
                // right angle.
                drehung.G2_Drehung = new Gerade_new(0, 0, -drehung.dy, drehung.dx);
                drehung.m_Drehung  = drehung.G1_Drehung.m;
                // The angle uses the raw pair, so the zero replacement does not shift it.
                drehung.Winkel = Math.Atan2(drehpaar_dy, drehpaar_dx) * cls_bogenmass;
                // Unlike Winkel, which branches on the angle, this branches on the table index.
                if (i <= 47)
                    drehung.Winkel = 90 - drehung.Winkel;
                else
                    drehung.Winkel = 450 - drehung.Winkel;

                // Hashtable.Add throws on an existing key, so a second init call would fail at its
                // first Add; the initialized flag keeps the getter from calling it again.
                cls_DrehungHash.Add(drehpaar_str, drehung);
                cls_DrehungHash.Add(drehung.Nummer, drehung);

                // Key 65 for rotation 1 lets a lookup one past 64 resolve without wrapping.
                if (i == 0)
                    cls_DrehungHash.Add(65, drehung);
            }
            initialized = true;
            return initialized;
        } //--init--
    

        private static void setShipSpeed() {
            double distanz = 0;

            if (cls_lastFrameNumber > 0) {
                // Frame numbers wrap at 256: last 250 and actual 4 give -246, plus 256 gives 10.
                cls_frameRate = cls_actualFrameNumber - cls_lastFrameNumber;
                if (cls_frameRate < 0) 
                    cls_frameRate = cls_frameRate + 256;
               
                // The two axis-aligned branches below give the same result as the general
                // Pythagoras case. If two updates carry the same frame number, frameRate is 0 and
                // any movement yields positive infinity.
                if (cls_ship_x == cls_ship_x1 && cls_ship_y == cls_ship_y1) {
                    cls_shipSpeed = 0;
                    return;
                }

                if (cls_ship_x == cls_ship_x1) {
                    distanz = (cls_ship_y) - (cls_ship_y1);
                    if (distanz < 0)
                        distanz = distanz * -1;
                    cls_shipSpeed = distanz / cls_frameRate;
                    return;
                }

                if (cls_ship_y == cls_ship_y1) {
                    distanz = (cls_ship_x) - (cls_ship_x1);
                    if (distanz < 0)
                        distanz = distanz * -1;
                    cls_shipSpeed = distanz / cls_frameRate;
                    return;
                }

                double d_x = cls_ship_x - cls_ship_x1;
                double d_y = cls_ship_y - cls_ship_y1;
                distanz = Math.Sqrt((d_x * d_x) + (d_y * d_y));
                cls_shipSpeed = distanz / cls_frameRate;
            }
        } //-- setShipSpeed --


        public static void setShipPosition(int ship_x, int ship_y, char frameNo) {
            // Writes into the object created by init, so init must have run before the first call.
            cls_ship_Position.x_int = ship_x;
            cls_ship_Position.y_int = ship_y;
            // The previous coordinates take the old current values, except on the first call, when
            // both take the new value.
            if (cls_ship_x1 == -1) 
                cls_ship_x1 = ship_x;
            else 
                cls_ship_x1 = cls_ship_x;

            cls_ship_x = ship_x;

            if (cls_ship_y1 == -1) 
                cls_ship_y1 = ship_y;
            else 
                cls_ship_y1 = cls_ship_y;

            cls_ship_y = ship_y;
            
            // Goes through the property setter, which moves the old frame number into
            // cls_lastFrameNumber before setShipSpeed reads both.
            actualFrameNumber = frameNo;

            setShipSpeed();

            // Results live for one ship update; setTargetData calls for this frame must come after
            // this call.
            cls_TargetObjects.Clear();
            cls_CollisionObjects.Clear();

        } //-- setShipPosition -- 


        public static void setShipDirection(int ship_dx, int ship_dy) {
            cls_ship_dx1 = cls_ship_dx;
            cls_ship_dx = ship_dx;

            cls_ship_dy1 = cls_ship_dy;
            cls_ship_dy = ship_dy;

            // Same "dx dy" format as the keys built in init; a pair not in the table leaves the
            // last rotation, number and angle in place.
            string drehpaar_str = cls_ship_dx.ToString() + " " + cls_ship_dy.ToString();
            if (cls_DrehungHash.ContainsKey(drehpaar_str) == false) {
                Console.WriteLine("Hashvalue in 'Drehung' nicht gefunden!! ");
            } else {
                cls_drehung = (Drehungen)cls_DrehungHash[drehpaar_str];
                cls_shipWinkelNumber = cls_drehung.Nummer;
                cls_shipWinkel      = cls_drehung.Winkel;
            }

        } //-- setShipDirection --


        public static void setSaucerPosition(int saucer_x, int saucer_y) {
            // Moves the object created in init, so it requires init first.
            cls_saucer_Position.Set(saucer_x, saucer_y);
        }

        public static void ConsoleWriteLine(string strValue, params object[] args) {
            // Formats with the given arguments, then writes the line.
            Console.WriteLine(string.Format(strValue, args));
        }

        public static void ConsoleWrite(string strValue, params object[] args) {
            Console.Write(string.Format(strValue, args));
        }



    } //-- TargetData --

} //-- namespace --

/*
 * Wraps a Flugbahn for one asteroid, saucer or ship and, after each new sighting, works out which
 * ship rotations could hit a moving asteroid or saucer. MoveTarget hands the position to the
 * trajectory and, once the route is known, runs setHitDrehung. setHitDrehung reads the ship
 * position, ship radius, shot speed and rotation table from TargetData. For each of the 64
 * rotation slots it intersects the object's route with the rotation's two lines, compares object
 * and shot travel times to points around the intersection, and stores waiting times in Hitlist. An
 * asteroid gets one entry per usable rotation in range, a saucer only its single best rotation.
 */
using System;
using System.Collections;

namespace pelteRix
{

    public class Target_new
    {
        // ---------------------------------------------------------------------------------------------
        //		Methoden
        // ---------------------------------------------------------------------------------------------

        //		Methode: void set( int x, int y, int new_flugobject, int object_radius )
        //			x					:	x-Position des erkannten Objects
        //			y					:	y-Position des erkannten Objects
        //           flugobject			:	Asteroid, Saucer or ship
        //			object_radius		:	Asteroid: 40, 20, 8, Saucer gross=25, klein=10
        //			frameNumber			:	aktuelle Framenummer
        //		Parameter fuer das erkannte Objekt als Erstes ist 
        //		Flugobject, die Framenummer, die x- und die y-Position immer gesetzt

        // ------------------------------------------------------------------------
        public Target_new(int start_x, int start_y, int frameNumber, FLUGOBJECT flugobject, int object_radius)
        {
            cls_flugobject = flugobject;
            radius = object_radius;

            // Zero coordinates are replaced by 1, here for the ship and in MoveTarget for every
            // object, so a stored position is never exactly 0.
            if (cls_flugobject == FLUGOBJECT.Ship) {
                if (start_x == 0) start_x = 1;
                if (start_y == 0) start_y = 1;
            }
            cls_Flugbahn = new Flugbahn(start_x, start_y, frameNumber, flugobject);
        }
        // ------------------------------------------------------------------------

        public void MoveTarget(int new_x, int new_y, int frameNumber)
        {
            if (new_x == 0) new_x = 1;
            if (new_y == 0) new_y = 1;
            cls_Flugbahn.Flugposition(new_x, new_y, frameNumber);

            // Flugbahn stays null until the trajectory reports a known route, and setHitDrehung
            // also waits for a nonzero speed. Ships are tracked but never planned for.
            if (this.Flugbahn != null)
            {
                if (cls_flugobject == FLUGOBJECT.Saucer) {
                    setHitDrehung();
                } else if (cls_flugobject == FLUGOBJECT.Asteroid) {
                    setHitDrehung();
                }
            }
        }
		/* ----------------------------------------------------------------------------------
		 * Funktion:	getClossedPoint( G0, Punkt )
		 * Ermittlung: Senkrechte von Gerade G0 auf den Punkt p
		 * ------------------------------------------------------------------------------- */
		private Punkt_new getClossedPoint(Gerade_new G0, Punkt referencePoint ) {
            // Returns the foot of the perpendicular from referencePoint onto G0, which is the
            // route point nearest to that point.
            Punkt_new result = new Punkt_new(0, 0);
			double newX, newY;  
			// A route along an axis (m 0, or NaN when vertical) has no finite perpendicular: the
			// foot keeps the point's other coordinate.
			if (G0.m == 0)
				return new Punkt_new(referencePoint.x_dbl, G0.b);
			if (double.IsNaN(G0.m))
				return new Punkt_new(G0.x(0), referencePoint.y_dbl);
			// Perpendicular slope is -1/m.
			double m_New = - (1/G0.m);				// Senkrechte auf G0
			double b_New = referencePoint.y_dbl - m_New * referencePoint.x_dbl;
			double delta_b = G0.b - b_New ;
			double delta_m = m_New - G0.m; 
			if ( delta_b == 0) {
                result.Set(referencePoint.x_int + 1, referencePoint.y_int + 1);
			}
			// The meeting x solves m*x + b = m_New*x + b_New. Example: G0 is y = x and the point
			// is (2, 0), so m_New is -1, b_New is 2, delta_b is -2, delta_m is -2, and the foot is
			// (1, 1).
			newX = delta_b / delta_m;
			newY = G0.y(newX);
			result = new Punkt_new( newX, newY);
			return result;
        }
        /* ----------------------------------------------------------------------------------
		 * Funktion:	getClossedPoint( G0 )
		 * Ermittlung: Senkrechte von Gerade G0 auf den Nullpunkt
		 * ------------------------------------------------------------------------------- */
        private Punkt_new getClossedPoint(Gerade_new G0)
        {
            // Foot of the perpendicular from the origin onto G0; when b is 0 the origin lies on
            // the line and is its own foot. Example: y = x + 2 gives m_New -1, newX = 2 / -2 = -1
            // and newY = 1.
            Punkt_new result;
            if (G0.b == 0) {
                result = new Punkt_new(0, 0);
            } else {
                double newX, newY;
                double m_New = -(1 / G0.m);             // Senkrechte auf G0
                newX = G0.b / (m_New - G0.m);
                newY = G0.y(newX);
                result = new Punkt_new(newX, newY);
            }
            return result;
        }
        /* ----------------------------------------------------------------------------------
		 * Funktion:	setHitDrehung
		 * Ermittlung: Wann muss eine Drehung ausgefuehrt werden um das Objekt zu treffen
		 *			  Welche Treffer-Moeglichkeiten gibt es
		 * ------------------------------------------------------------------------------- */
        private void setHitDrehung()
        {
            // Both speeds are divisors further down, so a zero shot speed or an object speed that
            // is not yet measured ends planning early and leaves Hitlist and CollisionCourse
            // unchanged.
            if ((TargetData.shotSpeed == 0) || (this.Flugbahn.Geschwindigkeit == 0))
                return;

            bool saucerWinklemoeglich = false;
            bool feuerFrei = false;
            int dauer;
            Gerade_new objectRoute = cls_Flugbahn.Flugroute;
            Punkt_new schnittpunkt1, schnittpunkt2;
            Punkt_new helpPunkt1, helpPunkt2, helpPunkt3, helpPunkt4;
            Punkt shipPoint = TargetData.shipPosition;
            // The object counts as on collision course when this nearest route point lies closer
            // to the ship than the ship radius plus the object radius.
            Punkt_new lotfusspunkt = getClossedPoint(objectRoute, shipPoint);
            Drehung_Target saucerDrehung = new Drehung_Target();
            Drehungen drehung;
            double distanz1, distanz2, shotDistanz1, shotDistanz2, objektDistanz;
            double k;
            double deltaPoint_x, deltaPoint_y;
            double delta_distanz1, delta_distanz2, delta_frames1, delta_frames2, delta_frames3;
            double shotdeltaFrames1, shotdeltaFrames2, shotdeltaFrames3;
            int deltaFrames, deltaFrames1, deltaFrames2;
            int min_Dauer;
            // The start value is far above any normal wait, so the first saucer candidate passes
            // the wait comparison.
            int min_Wartezeit = 2097151;

            // Pruefung auf passendes Schiff des Objektes
            CollisionCourse = lotfusspunkt.Distance( shipPoint ) < (TargetData.ship_radius + radius);

            Hitlist.Clear();
            // Rotation keys 1 to 64 are looked up; a missing key is only logged.
            for (int ix = 1; ix < 65; ix++)
            {
                if (TargetData.DrehungHash.ContainsKey(ix))
                {
                    drehung = (Drehungen)TargetData.DrehungHash[ix];

                    // Schnittpunkt1 ist der Ort des Objektes
                    schnittpunkt1 = objectRoute.schneidet_Gerade(drehung.G1);
                    if (schnittpunkt1 == null)
                        continue;
                    // An intersection whose x has the opposite sign to G1's dx is skipped.
                    deltaPoint_x = schnittpunkt1.x_dbl / drehung.G1.dx;
                    if (deltaPoint_x < 0)						// Drehung vom Objekt weg gerichtet
                        continue;

                    deltaPoint_x = schnittpunkt1.delta_x(cls_Flugbahn.Aktuelleposition);
                    // The rotation is kept only when the delta_x offset is positive with a
                    // positive route dx, or is not positive with a route dx of 0 or less.
                    if ((deltaPoint_x <= 0 && objectRoute.dx > 0) || (deltaPoint_x > 0 && objectRoute.dx <= 0))
                    {
                        // Schnittpunkt1 ist hinter dem Objekt, Ortspunkt ist bereits weiter weg
                        continue;
                    }

                    // Schnittpunkt2 ist der passendsten, innere konvexe Punkt des Schiffes, passend zur Flugrichtung des Objektes
                    schnittpunkt2 = objectRoute.schneidet_Gerade(drehung.G2);
                    if (schnittpunkt2 == null)					// Optimale Flugbahn laeuft ausserhalb des Schiffes
                        continue;

                    // Distanzen ermitteln
                    distanz1 = schnittpunkt1.Distance(shipPoint);                           // Distanz Schnitt1 - Schiff
                    distanz2 = schnittpunkt2.Distance(shipPoint);                           // Distanz Schnitt2 - Schiff
                    objektDistanz = schnittpunkt1.Distance(cls_Flugbahn.Aktuelleposition);  // Distanz Schnitt1 - Objekt

                    // Hilfspunkte im Abstand des Objektradius um Schnittpunkt1
                    k = radius / distanz2;
                    // k is the object radius over the distance from schnittpunkt2 to the ship.
                    // helpPunkt1 and helpPunkt2 scale schnittpunkt1's own coordinates by k.
                    // helpPunkt3 and helpPunkt4 step from schnittpunkt1 by k times its offset to
                    // schnittpunkt2, so these two stay on the route line.
                    deltaPoint_x = schnittpunkt1.x_dbl * k;
                    deltaPoint_y = schnittpunkt1.y_dbl * k;
                    helpPunkt1 = new Punkt_new(schnittpunkt1.x_dbl - deltaPoint_x, schnittpunkt1.y_dbl - deltaPoint_y);
                    helpPunkt2 = new Punkt_new(schnittpunkt1.x_dbl + deltaPoint_x, schnittpunkt1.y_dbl + deltaPoint_y);
                    shotDistanz1 = helpPunkt1.Distance(shipPoint);
                    shotDistanz2 = helpPunkt2.Distance(shipPoint);

                    deltaPoint_x = schnittpunkt1.delta_x(schnittpunkt2) * k;
                    deltaPoint_y = schnittpunkt1.delta_y(schnittpunkt2) * k;
                    helpPunkt3 = new Punkt_new(schnittpunkt1.x_dbl - deltaPoint_x, schnittpunkt1.y_dbl - deltaPoint_y);
                    helpPunkt4 = new Punkt_new(schnittpunkt1.x_dbl + deltaPoint_x, schnittpunkt1.y_dbl + deltaPoint_y);
                    // Object timing uses helpPunkt3 and helpPunkt4, measured from the current
                    // position; shot timing uses helpPunkt1 and helpPunkt2, measured from the
                    // ship.
                    delta_distanz1 = helpPunkt3.Distance(cls_Flugbahn.Aktuelleposition);
                    delta_distanz2 = helpPunkt4.Distance(cls_Flugbahn.Aktuelleposition);

                    // Frames des Objektes bis zu den Punkten
                    delta_frames1 = objektDistanz / cls_Flugbahn.Geschwindigkeit;
                    // Travel time in frames is the distance divided by the per-frame speed: the
                    // object's speed for the object, TargetData.shotSpeed for the shot.
                    delta_frames2 = delta_distanz1 / cls_Flugbahn.Geschwindigkeit;
                    delta_frames3 = delta_distanz2 / cls_Flugbahn.Geschwindigkeit;

                    // Frames der Schuesse bis zu den Punkten
                    distanz1 -= 20;
                    // All three ship-side distances are reduced by 20 before timing the shot. The
                    // reduced distanz1 is also the value compared against 400 for asteroids.
                    shotDistanz1 -= 20;
                    shotDistanz2 -= 20;
                    shotdeltaFrames1 = distanz1 / TargetData.shotSpeed;
                    shotdeltaFrames2 = shotDistanz1 / TargetData.shotSpeed;
                    shotdeltaFrames3 = shotDistanz2 / TargetData.shotSpeed;

                    // Each difference is object frames minus shot frames, truncated toward zero; a
                    // negative value sets feuerFrei.
                    deltaFrames = (int)(delta_frames1 - shotdeltaFrames1);
                    deltaFrames1 = (int)(delta_frames2 - shotdeltaFrames2);
                    deltaFrames2 = (int)(delta_frames3 - shotdeltaFrames3);
                    // A rotation is dropped when neither help-point difference is positive.
                    if (deltaFrames1 <= 0 && deltaFrames2 <= 0)
                        continue;

                    // Example: object times 30 and 50 frames and shot times 10 and 12 frames give
                    // deltaFrames1 20 and deltaFrames2 38, so min_Dauer is 20, dauer is 18 and
                    // feuerFrei is false.
                    min_Dauer = deltaFrames1 < deltaFrames2 ? deltaFrames1 : deltaFrames2;
                    feuerFrei = deltaFrames1 < 0 || deltaFrames2 < 0;
                    dauer = deltaFrames1 > deltaFrames2 ? deltaFrames1 - deltaFrames2 : deltaFrames2 - deltaFrames1;

                    switch (cls_flugobject)
                    {
                        case FLUGOBJECT.Asteroid:
                            // Nur Asteroiden naeher als 400 beruecksichtigen
                            if (distanz1 < 400)
                            {
                                // Every rotation whose reduced distanz1 is below 400 adds its own
                                // entry, so Hitlist can hold up to 64 asteroid candidates.
                                Drehung_Target assDrehung = new Drehung_Target();
                                assDrehung.Feuer_frei = feuerFrei;
                                assDrehung.Wartezeit = min_Dauer;
                                assDrehung.Drehung_Nummer = ix;
                                assDrehung.P1_hit_P1 = deltaFrames;
                                assDrehung.P4_hit_P6 = deltaFrames1;
                                assDrehung.P5_hit_P7 = deltaFrames2;
                                assDrehung.Zieldauer = dauer;
                                assDrehung.Winkel = drehung.Winkel;
                                assDrehung.Distance = distanz1;
                                Hitlist.Add(assDrehung);        // alle Assistenzdrehungen
                            }
                            break;
                        case FLUGOBJECT.Saucer:
                            // A saucer candidate replaces the best so far only if its minimum wait
                            // is shorter. Once the best is fire-ready, the candidate must also be
                            // fire-ready and its dauer must be at least the best's Zieldauer.
                            if ((min_Dauer < min_Wartezeit))
                            {
                                if ((!saucerDrehung.Feuer_frei) || (feuerFrei))
                                {
                                    if ((!saucerDrehung.Feuer_frei) || (feuerFrei == false) || (saucerDrehung.Zieldauer <= dauer))
                                    {
                                        min_Wartezeit = min_Dauer;
                                        saucerDrehung.Feuer_frei = deltaFrames1 < 0 || deltaFrames2 < 0;
                                        saucerDrehung.Drehung_Nummer = ix;
                                        saucerDrehung.P1_hit_P1 = deltaFrames;
                                        saucerDrehung.P4_hit_P6 = deltaFrames1;
                                        saucerDrehung.P5_hit_P7 = deltaFrames2;
                                        saucerDrehung.Zieldauer = dauer;
                                        saucerDrehung.Winkel = drehung.Winkel;
                                        saucerWinklemoeglich = true;
                                    }
                                }
                            }
                            break;
                    }
                }
                else
                {
                    TargetData.ConsoleWriteLine("Drehung nicht gefunden: {0}", ix);
                }
            }

            // The saucer's single best rotation, if one was found, is appended only after all
            // slots are checked.
            if (saucerWinklemoeglich && cls_flugobject == FLUGOBJECT.Saucer)
                Hitlist.Add(saucerDrehung);
        }

        // ---------------------------------------------------------------------------------------------
        //		Eigenschaften
        // ---------------------------------------------------------------------------------------------
        public Flugbahn Flugbahn { get { return cls_Flugbahn.Flugbahn_bekannt ? cls_Flugbahn : null; } }
        public double Speed { get { return cls_Flugbahn.Geschwindigkeit; } }


        // ---------------------------------------------------------------------------------------------
        //		Attribute
        // ---------------------------------------------------------------------------------------------
        private const int ASTEROID_DELTA_HIT_FRAME = 100;		// Verzug des Treffers

        private Flugbahn cls_Flugbahn;
        public FLUGOBJECT cls_flugobject;

        /// <summary>
        /// Holds Drehung_Target entries and is cleared and rebuilt on each setHitDrehung call that
        /// passes the speed check.
        /// </summary>
        public ArrayList Hitlist = new ArrayList(64);
        public bool CollisionCourse;
        public int radius;
        public int start_frame;
        public int now_frame;
        public int last_frame;

    }
}

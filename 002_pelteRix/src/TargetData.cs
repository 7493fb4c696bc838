/*
 * Keeps the ship's state from frame to frame and turns each target into either a collision record
 * or a set of firing options. init fills a table of 64 rotation steps, each a dx/dy pair with a
 * compass angle. It must run first, because it also creates the ship and saucer points. Each
 * frame, setShipPosition clears the result tables and updates the speed, and setShipDirection maps
 * the reported direction to a rotation number. setTargetData is then called once per target:
 * collisions go to CollisionObjects, and other targets yield entries in TargetObjects keyed by
 * spare frames.
 */
namespace pelteRix {
	using System;
	using System.Collections;

	public static class TargetData {
		/// <summary>
		/// Results of setDrehungHitFrame for the current frame, keyed by spare frames (target time
		/// minus shot time), or by 99999 for a saucer; setShipPosition clears it.
		/// </summary>
		private static Hashtable cls_TargetObjects = new Hashtable();
		/// <summary>
		/// This class only exposes NewTargetObjects, SaucerObjects and FlugWinkel through
		/// properties; none of its methods write them.
		/// </summary>
		private static Hashtable cls_NewTargetObjects = new Hashtable();
		/// <summary>
		/// Targets on a collision course, keyed 1, 2, 3 in the order setTargetData sees them,
		/// because setShipPosition clears the table each frame.
		/// </summary>
		private static Hashtable cls_CollisionObjects = new Hashtable();
		private static Hashtable cls_SaucerObjects = new Hashtable();
		/// <summary>
		/// Filled by init: each rotation under its number 1 to 64, again under its "dx dy" string,
		/// and rotation 1 a third time under 65.
		/// </summary>
		private static Hashtable cls_DrehungHash = new Hashtable();
		private static Hashtable cls_FlugWinkel = new Hashtable();
		private static Drehungen cls_drehung;
		/// <summary>
		/// Row 0 holds dx and row 1 holds dy; column i becomes rotation number i + 1.
		/// </summary>
		private static int[,] cls_DrehPaare = new int[2, 64] {
			{0,152,296,440,584,720,856,976,1088,1192,1280,1360,1416,1472,1504,1528,1536,1528,1504,1472,1416,1360,1280,1192,1088,976,856,720,584,440,296,152, 0,-152,-296,-440,-584,-720,-856,-976,-1088,-1192,-1280,-1360,-1416,-1472,-1504,-1528,-1536,-1528,-1504,-1472,-1416,-1360,-1280,-1192,-1088,-976,-856,-720,-584,-440,-296,-152 }, 
			{1536,1528,1504,1472,1416,1360,1280,1192,1088,976,856,720,584,440,296,152,0,-152,-296,-440,-584,-720,-856,-976,-1088,-1192,-1280,-1360,-1416,-1472,-1504,-1528,-1536,-1528,-1504,-1472,-1416,-1360,-1280,-1192,-1088,-976,-856,-720,-584,-440,-296,-152,0,152,296,440,584,720,856,976,1088,1192,1280,1360,1416,1472,1504,1528}, 
		};
		private static int cls_ship_Radius = 27;
		/// <summary>
		/// Current ship coordinates; they stay -1 until the first setShipPosition.
		/// </summary>
		private static int cls_ship_x = -1;
		private static int cls_ship_y = -1;
		/// <summary>
		/// The x1/y1 and dx1/dy1 fields hold the previous frame's values, where -1 means there is
		/// none yet.
		/// </summary>
		private static int cls_ship_x1 = -1;
		private static int cls_ship_y1 = -1;
		private static int cls_ship_dx = -1;
		private static int cls_ship_dy = -1;
		private static int cls_ship_dx1 = -1;
		private static int cls_ship_dy1 = -1;
		private static int cls_shipWinkelNumber = -1;
		private static int cls_actualFrameNumber = -1;
		private static int cls_lastFrameNumber = -1;
		/// <summary>
		/// Frames elapsed between the last two frame numbers, set by setShipSpeed.
		/// </summary>
		private static int cls_frameRate = 0;
		private static double cls_shotSpeed = 7.88;
		private static double cls_shipSpeed = 0;
		private static double cls_shipWinkel = -1;
		private static Punkt cls_ship_Position;
		private static Punkt_new cls_saucer_Position;
		private static bool cls_saucer_present;
		private static bool initialized = false;
		/// <summary>
		/// getTargetDrehung starts its search this many rotations below its estimate and tests at
		/// most twice as many entries.
		/// </summary>
		private static int cls_winkel_step = 2;
		/// <summary>
		/// Degrees per radian, set by init; until then it is 0, so every angle method returns 90 (0
		/// from Atan2, then 90 - 0).
		/// </summary>
		public static double cls_bogenmass = 0;

		/// <summary>
		/// getTargetDrehung must run before setShipCollisionFrame, because setDeltaHitFrame reads
		/// the hit_drehung_ship it sets. The distance uses the integer ship and target coordinates.
		/// </summary>
		public static void setTargetData(ref Target target) {
			bool shipCollisionExist = false;
			int dx = cls_ship_x - target.object_x;
			int dy = cls_ship_y - target.object_y;
			target.object_distance = Math.Sqrt(dx*dx + dy*dy);
			getTargetDrehung(ref target);
			shipCollisionExist = setShipCollisionFrame(ref target);
			if (shipCollisionExist) {
				cls_CollisionObjects.Add(cls_CollisionObjects.Keys.Count + 1, target);
			} else {
				setDrehungHitFrame(target);
			}
		}

		private static bool setShipCollisionFrame(ref Target target) {
			bool returnvalue = false;
			double inVektor;
			int target_radius = cls_ship_Radius + target.object_radius;
			Kreis ship_circle = new Kreis(cls_ship_Position, target_radius);
			Gerade targetFlugBahn = new Gerade(target.objectPosition_start, target.objectPosition_now);
			inVektor = targetFlugBahn.schneidet_Kreis(ship_circle);
			// A negative result means the target's line of travel misses the circle of combined
			// radii (27 plus the target radius); a target moving away from the ship misses too.
			if (inVektor < 0) return false;
			if ((cls_ship_Position.x_dbl - target.objectPosition_now.x_dbl) * targetFlugBahn.dx
				+ (cls_ship_Position.y_dbl - target.objectPosition_now.y_dbl) * targetFlugBahn.dy < 0) return false;
			returnvalue = true;
			// Truncated number of frames until contact, e.g. distance 100 at speed 3 gives 33.
			target.ship_collision_frame = (int)(target.object_distance / target.object_speed);
			setDeltaHitFrame(ref target);
			return returnvalue;
		}

		/// <summary>
		/// Draws a line from the ship along the rotation chosen by getTargetDrehung and tests it
		/// against the target's own circle: a negative result gives 1, anything else gives -1.
		/// </summary>
		private static void setDeltaHitFrame(ref Target target) {
			double result;
			double x = (target.hit_drehung_ship.dx + cls_ship_Position.x_dbl);
			double y = (target.hit_drehung_ship.dy + cls_ship_Position.y_dbl);
			Punkt shipFluchtLinienPunkt = new Punkt(x, y);
			Gerade shipFluchtLinie = new Gerade(cls_ship_Position, shipFluchtLinienPunkt);
			Kreis object_circle = new Kreis(target.objectPosition_now, target.object_radius);
			result = shipFluchtLinie.schneidet_Kreis(object_circle);
			if (result < 0) target.delta_hit_frame = 1; else target.delta_hit_frame = -1;
		}

		private static void setDrehungHitFrame(Target target) {
			Punkt point,p2;
			Gerade target_gerade = new Gerade(target.objectPosition_start, target.objectPosition_now);
			Gerade ship_gerade;
			Drehungen drehung;
			Target newtarget;
			Kreis kreis;
			int target_flugzeit, schuss_flugzeit, delta_Winkel, rest, alt_Drehung;

			for (int i = 1; i < 65; i++) {		// jede der 64 Drehungen einzeln abarbeiten!
				// Only the integer keys are visited here; key 65 and the string keys of the same
				// entries are not.
				if (cls_DrehungHash.ContainsKey(i)) {
					drehung = (Drehungen)cls_DrehungHash[i];
					p2 = Punkt.DeltaPunkt(cls_ship_Position, drehung.dx, drehung.dy);
					ship_gerade = new Gerade(cls_ship_Position, p2);
					point = ship_gerade.schneidet_Gerade(target_gerade, 1024, 768);
					if (point != null) {	// nur wenn Schnittpunkt gefunden
						if (target_gerade.Punkt_verlaengert_Gerade(point) && ship_gerade.Punkt_auf_Gerade(point)) {
							// target_flugzeit is the frames the target needs to reach the crossing, and
							// schuss_flugzeit the frames the shot needs; both are truncated.
							target_flugzeit = (int)(Punkt.Distance(target.objectPosition_now, point) / target.object_speed);
							schuss_flugzeit = (int)(Punkt.Distance(cls_ship_Position, point) / cls_shotSpeed);
							// Turn steps from the ship's rotation, wrapped into -32..31: rotation
							// 2 with the ship at 63 gives -61, and adding 64 makes it 3.
							delta_Winkel = i - shipWinkelNumber;
							while (delta_Winkel < -32) delta_Winkel += 64;
							while (delta_Winkel > 31) delta_Winkel -= 64;
							rest = target_flugzeit - schuss_flugzeit;
							if (rest > 0) {
								// Spare frames must cover the steps to turn, whichever way.
								if (rest >= Math.Abs(delta_Winkel)) {
									newtarget = new Target();
									newtarget.hit_drehung_ship = drehung;

									newtarget.objectPosition_now = target.objectPosition_now;
									newtarget.object_speed = target.object_speed;
									newtarget.object_radius = target.object_radius;
									newtarget.hit_point = point;
									newtarget.delta_Drehung = delta_Winkel;
									newtarget.asteroid_erreicht_Ziel = target_flugzeit;
									newtarget.shot_erreicht_Ziel = schuss_flugzeit;
									newtarget.delta_hit_frame = target_flugzeit - schuss_flugzeit;
									// A saucer keeps only the first rotation that qualifies,
									// stored under key 99999, and the search ends there.
									if (target.asteroidObject == AsteroidObject.Saucer) {
										cls_TargetObjects.Add(99999, newtarget);
										return;
									}
									// Only options with fewer than 35 spare frames are kept. Key 0
									// is used when Schnittpunkte_Gerade_mit_Kreis finds points for
									// the ship line and the target circle.
									if (newtarget.delta_hit_frame < 35) {
										kreis= new Kreis(newtarget.objectPosition_now, newtarget.object_radius);
										if (Gerade.Schnittpunkte_Gerade_mit_Kreis(ship_gerade, kreis) != null) {
											newtarget.delta_hit_frame = 0;
										}
										// For each hit-frame key, the entry with fewer steps to
										// turn, either way, is kept, so 2 wins over -5.
										if (cls_TargetObjects.ContainsKey(newtarget.delta_hit_frame)) {
											alt_Drehung = ((Target)cls_TargetObjects[newtarget.delta_hit_frame]).delta_Drehung;
											if (Math.Abs(newtarget.delta_Drehung) < Math.Abs(alt_Drehung)) {
												cls_TargetObjects.Remove(newtarget.delta_hit_frame);
												cls_TargetObjects.Add(newtarget.delta_hit_frame, newtarget);
											}
										} else {
											cls_TargetObjects.Add(newtarget.delta_hit_frame, newtarget);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Compass angle from start to ziel in degrees, from 0 up to under 360: Atan2 degrees at or
		/// below 90 become 90 minus them, and the rest become 450 minus them. E.g. dx 0, dy 5 gives
		/// 90, so 0; dx 5, dy 0 gives 0, so 90; dx -5, dy 0 gives 180, so 270.
		/// </summary>
		public static double Winkel(Punkt start, Punkt ziel) {
			double dx = ziel.x_dbl - start.x_dbl;
			double dy = ziel.y_dbl - start.y_dbl;
			double Winkel = Math.Atan2(dy, dx) * cls_bogenmass;
			if (Winkel <= 90) Winkel = 90 - Winkel;
			else Winkel = 450 - Winkel;
			return Winkel;
		}

		public static double Winkel(Punkt_new start, Punkt_new ziel) {
			double dx = ziel.x_dbl - start.x_dbl;
			double dy = ziel.y_dbl - start.y_dbl;
			double Winkel = Math.Atan2(dy, dx) * cls_bogenmass;
			if (Winkel <= 90) Winkel = 90 - Winkel;
			else Winkel = 450 - Winkel;
			return Winkel;
		}

		/// <summary>
		/// The same angle, for the vector from the origin to target_point.
		/// </summary>
		public static double Drehwinkel(Punkt_new target_point) {
			double Winkel = Math.Atan2(target_point.y_dbl, target_point.x_dbl) * cls_bogenmass;
			if (Winkel <= 90) Winkel = 90 - Winkel;
			else Winkel = 450 - Winkel;
			return Winkel;
		}

		/// <summary>
		/// Starts two rotations below the estimate and steps up while the angle gap keeps
		/// shrinking, then returns the last entry that was closer. For example, Winkel1 10 gives
		/// (int)1.77 - 2 = -1, which wraps to 63. Gaps beyond 300 either way are shifted by 360, so
		/// angles on both sides of 0 compare as close. The first entry always counts as closer,
		/// because ds starts at 360.
		/// </summary>
		public static Drehungen getDrehung(double Winkel1) {
			Drehungen drehung;
			bool naeher;
			double ds_last;
			double ds = 360;
			int best;
			int i = (int)(Winkel1 / 360 * 64) - 2;
			best = i;
			do {
				if (i > 64) i = 1;
				else if (i < 1) i += 64;
				ds_last = ds;
				drehung = (Drehungen)cls_DrehungHash[i];
				ds = Winkel1 - drehung.Winkel;
				if (ds > 300) ds -= 360;
				if (ds < -300) ds += 360;
				ds = Math.Abs(ds);
				naeher = ds < ds_last;
				if (naeher) best = i;
				i++;
			} while (naeher);
			drehung = (Drehungen)cls_DrehungHash[best];
			return drehung;
		}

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

		public static Hashtable Flugwinkel {
			get { return cls_FlugWinkel; }
		}

		/// <summary>
		/// Runs init lazily on first read. Other members use the tables and points directly, so
		/// init must have run before them.
		/// </summary>
		public static Hashtable DrehungHash {
			get {
				if (!initialized) init();
				return cls_DrehungHash;
			}
		}

		public static int ship_x {
			get { return cls_ship_x; }
		}

		public static int ship_y {
			get { return cls_ship_y; }
		}

		public static int ship_dx {
			get { return cls_ship_dx; }
		}

		public static int ship_dy {
			get { return cls_ship_dy; }
		}

		public static int ship_radius {
			get { return cls_ship_Radius; }
		}

		public static int shipWinkelNumber {
			get { return cls_shipWinkelNumber; }
		}

		public static double shipWinkel {
			get { return cls_shipWinkel; }
		}

		public static int actualFrameNumberInt {
			get { return cls_actualFrameNumber; }
		}

		public static char actualFrameNumber {
			get { return (char)cls_actualFrameNumber; }
			// The old number is saved into cls_lastFrameNumber first; setShipSpeed needs it to
			// count the frames elapsed.
			set {
				cls_lastFrameNumber = cls_actualFrameNumber;
				cls_actualFrameNumber = value;
			}
		}

		public static double shotSpeed {
			get { return cls_shotSpeed; }
			set { cls_shotSpeed = value; }
		}

		public static double shipSpeed {
			get { return cls_shipSpeed; }
			set { cls_shipSpeed = value; }
		}

		public static Punkt shipPosition {
			get { return cls_ship_Position; }
		}

		public static Punkt_new saucerPosition {
			get { return cls_saucer_Position; }
		}

		public static bool saucerPresent {
			get { return cls_saucer_present; }
			set { cls_saucer_present = value; }
		}

		/// <summary>
		/// The string key takes dx and dy before a zero is replaced by 1, so it matches the raw
		/// pair. The lines G1 (along the rotation) and G2 (perpendicular) use the patched pair, so
		/// neither is axis-parallel. A second call would throw on duplicate keys, which is why
		/// DrehungHash checks initialized.
		/// </summary>
		public static bool init() {
			// direct Entry Winkel 0 bis 63 mit delta_x und delta_y verknüpft
			cls_bogenmass = 180/Math.PI;
			cls_ship_Position = new Punkt(0, 0);
			cls_saucer_Position = new Punkt_new(0, 0);
			cls_saucer_present = false;
			string drehpaar_str;
			double dx, dy;
			for (int i = 0; i < 64; i++) {
				Drehungen drehung = new Drehungen();
				drehung.Nummer = i + 1;
				drehung.dx = cls_DrehPaare[0, i];
				drehung.dy = cls_DrehPaare[1, i];
				drehpaar_str = drehung.dx.ToString() + " " + drehung.dy.ToString();
				dx = drehung.dx;
				dy = drehung.dy;
				if (drehung.dx == 0) drehung.dx = 1;
				else if (drehung.dy == 0) drehung.dy = 1;
				drehung.G1_Drehung = new Gerade_new(0, 0, drehung.dx, drehung.dy);
				drehung.G2_Drehung = new Gerade_new(0, 0, -drehung.dy, drehung.dx);
				drehung.m_Drehung = drehung.G1_Drehung.m;
				drehung.Winkel = Math.Atan2(dy, dx) * cls_bogenmass;
				// The split at index 47 takes the place of the <= 90 test used by the Winkel
				// methods.
				if (i <= 47) drehung.Winkel = 90 - drehung.Winkel;
				else drehung.Winkel = 450 - drehung.Winkel;
				cls_DrehungHash.Add(drehpaar_str, drehung);
				cls_DrehungHash.Add(drehung.Nummer, drehung);
				if (i == 0) cls_DrehungHash.Add(65, drehung);
			}
			initialized = true;
			return initialized;
		}

		/// <summary>
		/// Runs only once there is a positive previous frame number. All three branches give the
		/// straight-line distance moved, divided by the frames elapsed.
		/// </summary>
		private static void setShipSpeed() {
			double distanz = 0;
			if (cls_lastFrameNumber > 0) {
				cls_frameRate = cls_actualFrameNumber - cls_lastFrameNumber;
				// E.g. last frame 250, now 3: -247+256 = 9.
				if (cls_frameRate < 0) cls_frameRate = cls_frameRate + 256;
				if (cls_ship_x == cls_ship_x1 & cls_ship_y == cls_ship_y1) cls_shipSpeed = 0;
				else if (cls_ship_x == cls_ship_x1) {
					distanz = cls_ship_y - cls_ship_y1;
					if (distanz < 0) distanz = distanz * -1;
					cls_shipSpeed = distanz / cls_frameRate;
				} else if (cls_ship_y == cls_ship_y1) {
					distanz = cls_ship_x - cls_ship_x1;
					if (distanz < 0) distanz = distanz * -1;
					cls_shipSpeed = distanz / cls_frameRate;
				} else {
					double dx = cls_ship_x - cls_ship_x1;
					double dy = cls_ship_y - cls_ship_y1;
					distanz = Math.Sqrt((dx * dx) + (dy * dy));
					cls_shipSpeed = distanz / cls_frameRate;
				}
			}
		}

		/// <summary>
		/// init must have run, because cls_ship_Position is created there. On the first call the -1
		/// markers copy the new position into the previous one.
		/// </summary>
		public static void setShipPosition(int ship_x, int ship_y, char frameNo) {
			cls_ship_Position.x_int = ship_x;
			cls_ship_Position.y_int = ship_y;
			if (cls_ship_x1 == -1) cls_ship_x1 = ship_x; else cls_ship_x1 = cls_ship_x;
			cls_ship_x = ship_x;
			if (cls_ship_y1 == -1) cls_ship_y1 = ship_y; else cls_ship_y1 = cls_ship_y;
			cls_ship_y = ship_y;
			actualFrameNumber = frameNo;
			setShipSpeed();
			// Clearing here leaves only this frame's targets in the two result tables, so
			// setTargetData calls must follow setShipPosition.
			cls_TargetObjects.Clear();
			cls_CollisionObjects.Clear();
		}

		/// <summary>
		/// The pair must match one of the table's dx/dy pairs exactly; otherwise a message is
		/// written and the previous rotation number and angle stay in place.
		/// </summary>
		public static void setShipDirection(int ship_dx, int ship_dy) {
			cls_ship_dx1 = cls_ship_dx;
			cls_ship_dx = ship_dx;
			cls_ship_dy1 = cls_ship_dy;
			cls_ship_dy = ship_dy;
			string drehpaar_str = cls_ship_dx.ToString() + " " + cls_ship_dy.ToString();
			if (!cls_DrehungHash.ContainsKey(drehpaar_str)) Console.WriteLine("Hashvalue in 'Drehung' nicht gefunden!! ");
			else {
				cls_drehung = (Drehungen)cls_DrehungHash[drehpaar_str];
				cls_shipWinkelNumber = cls_drehung.Nummer;
				cls_shipWinkel = cls_drehung.Winkel;
			}
		}

		public static void setSaucerPosition(int saucer_x, int saucer_y) {
			cls_saucer_Position.Set(saucer_x, saucer_y);
		}

		/// <summary>
		/// Estimates the rotation number as (int)(angle / 360 * 64) + 1. It then tests up to four
		/// entries, starting two below the estimate, and stops once the gap stops shrinking; gaps
		/// over 180 are folded. E.g. angle 100 gives 17.78, so 18, and the scan starts at 16. If
		/// the estimate is not a key, a message is written and an empty Drehungen is returned
		/// without touching the target.
		/// </summary>
		private static Drehungen getTargetDrehung(ref Target target) {
			Drehungen drehung = new Drehungen();
			double dx, dy, shipWinkel, w, diff;
			double winkelDiff = 360;
			dx = target.object_x - cls_ship_x;
			dy = target.object_y - cls_ship_y;
			shipWinkel = Math.Atan2(dy, dx) * cls_bogenmass;
			if (shipWinkel <= 90) shipWinkel = 90 - shipWinkel;
			else shipWinkel = 450 - shipWinkel;
			w = Winkel(cls_ship_Position, target.objectPosition_now);
			// Logs when the angle from integer coordinates differs from the one Winkel computes
			// from the target's Punkt.
			if (shipWinkel != w) Console.WriteLine(string.Format("<getTargetDrehung> Winkel: {0:#.000} - {1:#.000}", shipWinkel, w));

			int i = (int)(shipWinkel / 360 * 64) + 1;
			if (!cls_DrehungHash.ContainsKey(i)) Console.WriteLine("Fehler in getTargetDrehung: Winkel {0} nicht gefunden", i);
			else {
				int k = i;
				i = i - cls_winkel_step;
				if (i < 1) i += 64;
				for (int j = 0; j < (cls_winkel_step * 2); j++) {
					drehung = (Drehungen)cls_DrehungHash[i];
					diff = Math.Abs(shipWinkel - drehung.Winkel);
					if (diff > 180) diff = 360 - diff;
					if (diff < winkelDiff) {
						winkelDiff = diff;
						k = i;
					} else {
						break;
					}
					i++;
					if (i == 65) i = 1;
				}
				drehung = (Drehungen)cls_DrehungHash[k];

				target.hit_drehung_ship = drehung;
			}
			return drehung;
		}

		public static void ConsoleWriteLine(string strValue, params object[] args) {
			Console.WriteLine(string.Format(strValue, args));
		}

		public static void ConsoleWrite(string strValue, params object[] args) {
			Console.Write(string.Format(strValue, args));
		}
	}
}

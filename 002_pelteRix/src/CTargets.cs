using System;
using System.Collections;
namespace pelteRix{


	/// <summary>
	/// Schnittstelle zum Asteroids-CasePackage
	/// </summary>
	public class CTargets
	{
		/// <summary>
		/// All state is static and shared. The lists hold objects in slot order and the hashtables
		/// index the same objects by serial number, so every add and remove must touch both.
		/// </summary>
		public static ArrayList Asteroids = new ArrayList(128);
		public static Hashtable AsteroidsHash = new Hashtable();
		public static ArrayList Shots = new ArrayList(16);
		public static Hashtable ShotsHash = new Hashtable();
		public static CSaucer Saucer = new CSaucer();
		public static CShip Ship = new CShip();
		/// <summary>
		/// The asteroid counter is pre-incremented, so the first rock gets 1001. The shot counter
		/// is used before incrementing, so the first shot gets 1000.
		/// </summary>
		public static int serialnummer = 1000;
		public static int Shotnumber = 1000;
		public static int hitSerialnummer = 0;

		#region public static Set-Methoden
		public static void setShip(int x, int y, int dx, int dy, int frameNumber){
			Ship.SetPosition(x,y,frameNumber); 
			Ship.Drehung = CDrehung.getDrehung(dx,dy);
		}

		public static void setSaucer(int x, int y, int sf, int frameNumber){
			// The sf code 15 means large and 14 means medium. Anything else is UNKNOWN.
			switch (sf) {

				case 15: // gross
					Saucer.groesse = SaucerGroesse.GROSS;
					break;
				case 14: // mittel
					Saucer.groesse = SaucerGroesse.MITTEL;
					break;
				default:
					Saucer.groesse = SaucerGroesse.UNKNOWN;
					break;
			}
			Saucer.SetPosition(x,y,frameNumber);
		}

		public static void setShot(int x, int y, int frameNumber, int nummer){
			CPunkt p = new CPunkt(x,y);
			CPunkt FuturePos;
			CShot FutureShot = null;
			double dist;
			double distTreffer;


			// Sorting comes before the index lookup, so Shots[nummer] is read by its position
			// after the sort.
			Shots.Sort(); // Nach Frame sortieren


			#region Erster versuch

			// A report counts as the same shot when it lies within 5 units of the predicted
			// position.
			distTreffer=5.0;
			// The slot number reported by the caller is tried first. The full search only runs
			// when that slot does not fit.
			if (Shots.Count > nummer) {
				FutureShot = (Shots[nummer] as CShot);

				int dif = frameNumber - FutureShot.AktuellerFrame;
				// Frame numbers wrap around, so a negative difference is brought back into range
				// by adding 256: last seen in frame 250 and now frame 3 gives -247 + 256 = 9
				// frames ahead.
				if (dif < 0) dif +=256;
				FuturePos = FutureShot.Berechneposition(dif);
				if (FuturePos != null) {
					// Abstand - Soll etliches unter UnterkanteFluchtlinie liegen.
					dist = p.Entfernung_XY(FuturePos);
					if (dist < distTreffer) {
						// naechste naechste Position != null
						FutureShot.SetPosition(x,y,frameNumber);
						// The hit prediction is refreshed only when the slot's prediction matched.
						checkTarget(FutureShot);
						return;   // Hurra - Auftrag erledigt.
					}
				} else { 
					// With no prediction, a moving shot is matched by its average step. Start to
					// current position 40 over Flugzeit 8 gives 5 per frame. The new point is
					// accepted when its distance from the current position differs from 5 by less
					// than the tolerance.
					if (FutureShot.Fluggeschwindigkeit > 0) {
						// Abstand - Soll etliches unter UnterkanteFluchtlinie liegen.
						dist = p.Entfernung_XY(FutureShot.Aktuelleposition);
		
						// und der Abstand sollte in der Entfernung proportional zur
						// Flugzeit sein - wird fuer den Ausschluss der Bereich Art
						// "Zieht an Saucer vorbei" genutzt.
						double distTest = (FutureShot.Aktuelleposition.Entfernung_XY(FutureShot.Startposition) 
							/ FutureShot.Flugzeit);
						if (Math.Abs(dist-distTest) < distTreffer) {
							// Hoppla - immer noch das gleiche Ziel
							FutureShot.SetPosition(x,y,frameNumber);
							return;   // Hurra - Auftrag erledigt.
						}
					} else {
						// Abstand - Soll etliches unter UnterkanteFluchtlinie liegen.
						dist = p.Entfernung_XY(FutureShot.Startposition);
						// A shot with no speed is matched only against its start, within 12 units.
						if (dist < 12) {
							// Hoppla - immer noch das gleiche Ziel
							FutureShot.SetPosition(x,y,frameNumber);
							return;   // Hurra - Auftrag erledigt.
						}
					}
				}
				// Cleared so the full search starts without a candidate.
				FutureShot = null;
			} // nummer?
			
			#endregion 

			// Neues Schusspositionsobject suchen bzw. neu anlegen
			distTreffer=5.0;
			// Shots already updated this frame are skipped, so two reports in one frame cannot
			// land on one object. The tolerance shrinks to the best distance so far, so the
			// closest predicted position under 5 wins.
			foreach (CShot aktuellerSchuss in Shots) {
				int differenz = frameNumber - aktuellerSchuss.AktuellerFrame;
				if (differenz==0) continue; // es gibt kein naechstes FuturePosition sondern nur noch letzte

				if (differenz<0) differenz +=256;
				FuturePos = aktuellerSchuss.Berechneposition(differenz);
				if (FuturePos == null) continue;

				dist = p.Entfernung_XY(FuturePos);
				if (dist < distTreffer) {
					// naechste naechste Position != null
					FutureShot = aktuellerSchuss;
					distTreffer = dist;
				}
				
			} // foreach 
			if (FutureShot!=null) {
				FutureShot.SetPosition(x,y,frameNumber);
				// Storing the caller's slot lets the fast path find this shot next frame.
				FutureShot.Nummer = nummer;
			} else {
				#region gar-nicht-mehr-im-spielfeld suchen
				foreach (CShot aktuellerSchuss in Shots) {

					int differenz = frameNumber - aktuellerSchuss.AktuellerFrame;
					if (differenz==0) continue; // es gibt kein naechstes FuturePosition sondern nur noch letzte

					if (differenz<0) differenz +=256;

					if (aktuellerSchuss.Fluggeschwindigkeit > 0) {
						if (aktuellerSchuss.Aktuelleposition != null) {
							dist = p.Entfernung_XY(aktuellerSchuss.Aktuelleposition);
							double distTest = aktuellerSchuss.Aktuelleposition.Entfernung_XY(aktuellerSchuss.Letzteposition) 
								/ aktuellerSchuss.letzte_Flugzeit;
							if (Math.Abs(dist-distTest) < distTreffer) {
								// naechste naechste Position
								aktuellerSchuss.SetPosition(x,y,frameNumber);
								return;
							}
						} else {  // Startpunkt gleich letzte - also geschossen iDS
							if (aktuellerSchuss.Letzteposition == null) continue;

							dist = p.Entfernung_XY(aktuellerSchuss.Letzteposition);
							// The test dist - d < d amounts to dist < 2d. A last position 6 away
							// from start accepts a new point up to 12 away from that last
							// position.
							double distTest = aktuellerSchuss.Letzteposition.Entfernung_XY(
								aktuellerSchuss.Startposition);
							if (dist-distTest < distTest) {
								// naechste naechste Position
								aktuellerSchuss.SetPosition(x,y,frameNumber);
								return;
							}
						}
					} else {
						// also ein Hyperraum-Direktschuss
						dist = p.Entfernung_XY(aktuellerSchuss.Startposition);
						if (dist < 12) {
							// naechste naechste Position
							aktuellerSchuss.SetPosition(x,y,frameNumber);
							return;
						}
					}
				}
				#endregion
				// jetzt wird es uninteressant:  es wird ein neues CShot - Objekt angelegt
				FutureShot = new CShot();
				FutureShot.SetPosition(x,y,frameNumber);
				FutureShot.Nummer = Shots.Count;
				FutureShot.Serialnummer = Shotnumber;
				// A target serial is copied only while that asteroid is still known. AsteroidsHash
				// never holds 0, because asteroid serials start at 1001.
				if (AsteroidsHash.ContainsKey(hitSerialnummer)) {
					FutureShot.Target_Serialnummer = hitSerialnummer;
				}
				Shotnumber++;
				FutureShot.type = ShotType.SHIP;
				// A new shot counts as the ship's unless it appears closer to the saucer than to
				// the ship.
				if (Saucer.Aktuelleposition != null) {
					if (p.Entfernung_XY(Ship.Aktuelleposition) > p.Entfernung_XY(Saucer.Aktuelleposition)) {
						FutureShot.type = ShotType.SAUCER;
					} 
				}
				Shots.Add(FutureShot);
				// Hashtable.Add throws on a duplicate key. Shotnumber is raised after every new
				// shot, so each key is new.
				ShotsHash.Add(FutureShot.Serialnummer, FutureShot);
			}
		} // setShot

		/// <summary>
		/// Matches as setShot does. It also falls back to Letzteposition when no current position
		/// exists. No hit prediction runs on a fast-path match, and the target serial is copied
		/// without checking that the asteroid exists.
		/// </summary>
		public static void setShot_old(int x, int y, int frameNumber, int nummer){
			CPunkt p = new CPunkt(x,y);
			CPunkt FuturePos;
			CShot FutureShot = null;
			double dist;
			double distTreffer;


			Shots.Sort(); // Nach Frame sortieren


			#region Erster versuch

			distTreffer=5.0;
			if (Shots.Count > nummer) {
				FutureShot = (Shots[nummer] as CShot);

				int dif = frameNumber - FutureShot.AktuellerFrame;
				if (dif < 0) dif +=256;
				FuturePos = FutureShot.Berechneposition(dif);
				if (FuturePos != null) {
					// Abstand - Soll etliches unter UnterkanteFluchtlinie liegen.
					dist = p.Entfernung_XY(FuturePos);
					if (dist < distTreffer) {
						// naechste naechste Position != null
						FutureShot.SetPosition(x,y,frameNumber);
						return;   // Hurra - Auftrag erledigt.
					}
				} else { 
					if (FutureShot.Fluggeschwindigkeit > 0) {
						// Abstand - Soll etliches unter UnterkanteFluchtlinie liegen.
						if (FutureShot.Aktuelleposition != null) {
							dist = p.Entfernung_XY(FutureShot.Aktuelleposition);

							// und der Abstand sollte in der Entfernung proportional zur
							// Flugzeit sein - wird fuer den Ausschluss der Bereich Art
							// "Zieht an Saucer vorbei" genutzt.
							double distTest = (FutureShot.Aktuelleposition.Entfernung_XY(FutureShot.Startposition) 
								/ FutureShot.Flugzeit);
							if (Math.Abs(dist-distTest) < distTreffer) {
								// Hoppla - immer noch das gleiche Ziel
								FutureShot.SetPosition(x,y,frameNumber);
								return;   // Hurra - Auftrag erledigt.
							}
						} else if (FutureShot.Letzteposition != null) {
							dist = p.Entfernung_XY(FutureShot.Letzteposition);

							// und der Abstand sollte in der Entfernung proportional zur
							// Flugzeit sein - wird fuer den Ausschluss der Bereich Art
							
							double distTest = FutureShot.Letzteposition.Entfernung_XY(FutureShot.Startposition);
							if (dist-distTest < distTest) {
								// Hoppla - immer noch das gleiche Ziel
								FutureShot.SetPosition(x,y,frameNumber);
								return;   // Hurra - Auftrag erledigt.
							}
						}
					} else {
						// Abstand - Soll etliches unter UnterkanteFluchtlinie liegen.
						dist = p.Entfernung_XY(FutureShot.Startposition);
						if (dist < 12) {
							// Hoppla - immer noch das gleiche Ziel
							FutureShot.SetPosition(x,y,frameNumber);
							return;   // Hurra - Auftrag erledigt.
						}
					}
				}
				FutureShot = null;
			} // nummer?
			
			#endregion 

			// Neues Schusspositionsobject suchen
			distTreffer=5.0;
			foreach (CShot aktuellerSchuss in Shots) {
				int differenz = frameNumber - aktuellerSchuss.AktuellerFrame;
				if (differenz==0) continue; // es gibt kein naechstes FuturePosition sondern nur noch letzte

				if (differenz<0) differenz +=256;
				FuturePos = aktuellerSchuss.Berechneposition(differenz);
				if (FuturePos == null) continue;

				dist = p.Entfernung_XY(FuturePos);
				if (dist < distTreffer) {
					// naechste naechste Position != null
					FutureShot = aktuellerSchuss;
					distTreffer = dist;
				}
				
			} // foreach 
			if (FutureShot!=null) {
				FutureShot.SetPosition(x,y,frameNumber);
				FutureShot.Nummer = nummer;
			} else {
			foreach (CShot aktuellerSchuss in Shots) {

				int differenz = frameNumber - aktuellerSchuss.AktuellerFrame;
				if (differenz==0) continue; // es gibt kein naechstes FuturePosition sondern nur noch letzte

				if (differenz<0) differenz +=256;

				if (aktuellerSchuss.Fluggeschwindigkeit > 0) {
					if (aktuellerSchuss.Aktuelleposition != null) {
						dist = p.Entfernung_XY(aktuellerSchuss.Aktuelleposition);
						double distTest = aktuellerSchuss.Aktuelleposition.Entfernung_XY(aktuellerSchuss.Letzteposition) 
							/ aktuellerSchuss.letzte_Flugzeit;
						if (Math.Abs(dist-distTest) < distTreffer) {
							// naechste naechste Position
							aktuellerSchuss.SetPosition(x,y,frameNumber);
							return;
						}
					} else if (aktuellerSchuss.Letzteposition != null) {  // Startpunkt gleich letzte - also geschossen iDS
						dist = p.Entfernung_XY(aktuellerSchuss.Letzteposition);
						double distTest = aktuellerSchuss.Letzteposition.Entfernung_XY(
								aktuellerSchuss.Startposition);
						if (dist-distTest < distTest) {
							// naechste naechste Position
							aktuellerSchuss.SetPosition(x,y,frameNumber);
							return;
						}
					}
				} else {
					// also ein Hyperraum-Direktschuss
					dist = p.Entfernung_XY(aktuellerSchuss.Startposition);
					if (dist < 12) {
						// naechste naechste Position
						aktuellerSchuss.SetPosition(x,y,frameNumber);
						return;
					}
				}
			}
			// jetzt wird es uninteressant:  es wird ein neues CShot - Objekt angelegt
			FutureShot = new CShot();
			FutureShot.SetPosition(x,y,frameNumber);
			FutureShot.Nummer = Shots.Count;
			FutureShot.Serialnummer = Shotnumber;
			FutureShot.Target_Serialnummer = hitSerialnummer;
			Shotnumber++;
			FutureShot.type = ShotType.SHIP;
			if (Saucer.Aktuelleposition != null) {
				if (p.Entfernung_XY(Ship.Aktuelleposition) > p.Entfernung_XY(Saucer.Aktuelleposition)) {
					FutureShot.type = ShotType.SAUCER;
				} 
			}
			Shots.Add(FutureShot);
			ShotsHash.Add(FutureShot.Serialnummer, FutureShot);
			}
		} // setShot_old

		public static void setAsteroid(int x, int y, int frameNumber, int sf, int type, int nummer){
			AsteroidType astType=AsteroidType.UNKNOWN;
			AsteroidGroesse astGroesse=AsteroidGroesse.UNKNOWN;
			int Punktwert=0;
			CPunkt p = new CPunkt(x,y);
			CPunkt FuturePos;
			double dist;
			double distTreffer;


			Asteroids.Sort();  

			switch(type) {
				case 1: astType = AsteroidType.EINS; break;
				case 2: astType = AsteroidType.ZWEI; break;
				case 3: astType = AsteroidType.DREI; break;
				case 4: astType = AsteroidType.VIER; break;
				default: astType = AsteroidType.UNKNOWN; break;
			}

			// The sf code selects size and points: 0 large 520, 15 medium 250, 14 small 100. Any
			// other code gives UNKNOWN with 0 points.
			switch(sf) {				
				case 0: // gross
					astGroesse = AsteroidGroesse.GROSS;
					Punktwert=520;
					break;
				case 14: // klein
					astGroesse = AsteroidGroesse.KLEIN;
					Punktwert=100;
					break;
				case 15: // mittel
					astGroesse = AsteroidGroesse.MITTEL;
					Punktwert=250;
					break;
				default:
					astGroesse = AsteroidGroesse.UNKNOWN;
					Punktwert=0;
					break;
			}
			
			CAsteroid FutureAsteroid=null;

			#region alter Versuch

			distTreffer=5.0;


			if (Asteroids.Count > nummer) {
				FutureAsteroid = (Asteroids[nummer] as CAsteroid);
				
				int dif = frameNumber - FutureAsteroid.AktuellerFrame;
				if (dif < 0) dif +=256;

				// A rock already updated this frame is never taken again by the fast path.
				if (dif != 0) {
					if (FutureAsteroid.groesse == astGroesse) {
						if (FutureAsteroid.type == astType) {
							FuturePos = FutureAsteroid.Berechneposition(dif);
							if (FuturePos != null) {
								// Abstand - Soll etliches unter UnterkanteFluchtlinie liegen.
								dist = p.Entfernung_XY(FuturePos);
								if (dist < distTreffer) {
									// naechste naechste Position != null
									FutureAsteroid.SetPosition(x,y,frameNumber);
									return;   // Hurra - Auftrag erledigt.
								}
							} else { 
								if (FutureAsteroid.Fluggeschwindigkeit > 0) {
									if (FutureAsteroid.Aktuelleposition != null) {
										// Abstand - Soll etliches unter UnterkanteFluchtlinie liegen.
										dist = p.Entfernung_XY(FutureAsteroid.Aktuelleposition);
										// und der Abstand sollte in der Entfernung proportional zur
										// Flugzeit sein - wird fuer den Ausschluss der Bereich Art
										// "Zieht an Saucer vorbei" genutzt.
										double distTest = (FutureAsteroid.Aktuelleposition.Entfernung_XY(FutureAsteroid.Startposition) 
											/ FutureAsteroid.Flugzeit);
										if (Math.Abs(dist-distTest) < distTreffer) {
											// Hoppla - immer noch das gleiche Ziel
											FutureAsteroid.SetPosition(x,y,frameNumber);
											return;   // Hurra - Auftrag erledigt.
										}
									} else {
										if (FutureAsteroid.Letzteposition != null) {
											// Abstand - Soll etliches unter UnterkanteFluchtlinie liegen.
											dist = p.Entfernung_XY(FutureAsteroid.Letzteposition);
											// und der Abstand sollte in der Entfernung proportional zur
											// Flugzeit sein - wird fuer den Ausschluss der Bereich Art
											
											double distTest = FutureAsteroid.Letzteposition.Entfernung_XY(FutureAsteroid.Startposition);
											if (dist-distTest < distTest) {
												// Hoppla - immer noch das gleiche Ziel
												FutureAsteroid.SetPosition(x,y,frameNumber);
												return;   // Hurra - Auftrag erledigt.
											}
										}
									}
								} else {
									// Abstand - Soll etliches unter UnterkanteFluchtlinie liegen.
									dist = p.Entfernung_XY(FutureAsteroid.Startposition);
									// A rock with no speed is matched only against its start,
									// within 10 units.
									if (dist < 10) {
										// Hoppla - immer noch das gleiche Ziel
										FutureAsteroid.SetPosition(x,y,frameNumber);
										return;   // Hurra - Auftrag erledigt.
									}
								}
							}
						}
					} // groesse
				}
				FutureAsteroid = null;
			} // nummer?
			#endregion

			// Neues Schusspositionsobject suchen
			distTreffer=5.0;
			// Only rocks of the same size and type can match, so a fragment is never taken for the
			// rock it split from.
			foreach (CAsteroid aktuellerFelsen in Asteroids) {
					int differenz = frameNumber - aktuellerFelsen.AktuellerFrame;
				if (differenz==0) continue; // es gibt kein naechstes FuturePosition sondern nur noch letzte

				if (differenz<0) differenz +=256;
				if (aktuellerFelsen.groesse != astGroesse)
					continue;
				if (aktuellerFelsen.type != astType) 
					continue;
				FuturePos = aktuellerFelsen.Berechneposition(differenz);
				if (FuturePos == null) continue;

				dist = p.Entfernung_XY(FuturePos);
				if (dist < distTreffer) {
					// naechste naechste Position != null
					FutureAsteroid = aktuellerFelsen;
					distTreffer = dist;
				}
				
			} // foreach 
			if (FutureAsteroid!=null) {
				FutureAsteroid.SetPosition(x,y,frameNumber);
				FutureAsteroid.Nummer = nummer;
			} else {
				foreach (CAsteroid aktuellerFelsen in Asteroids) {
					int differenz = frameNumber - aktuellerFelsen.AktuellerFrame;
					if (differenz==0) continue; // es gibt kein naechstes FuturePosition sondern nur noch letzte

					if (differenz<0) differenz +=256;
					if (aktuellerFelsen.groesse != astGroesse) 
						continue;
					if (aktuellerFelsen.type != astType) 
						continue;
					
					if (aktuellerFelsen.Fluggeschwindigkeit > 0) {
						if (aktuellerFelsen.Aktuelleposition != null) {
							// Abstand - Soll etliches unter UnterkanteFluchtlinie liegen.
							dist = p.Entfernung_XY(aktuellerFelsen.Aktuelleposition);
							// und der Abstand sollte in der Entfernung proportional zur
							// Flugzeit sein - wird fuer den Ausschluss der Bereich Art
							// "Zieht an Saucer vorbei" genutzt.
							double distTest = (aktuellerFelsen.Aktuelleposition.Entfernung_XY(aktuellerFelsen.Startposition) 
								/ aktuellerFelsen.Flugzeit);
							if (Math.Abs(dist-distTest) < distTreffer) {
								// naechste naechste Position
								aktuellerFelsen.SetPosition(x,y,frameNumber);
								return;
							}
						} else if (aktuellerFelsen.Letzteposition != null) {
							// Abstand - Soll etliches unter UnterkanteFluchtlinie liegen.
							dist = p.Entfernung_XY(aktuellerFelsen.Letzteposition);
							// und der Abstand sollte in der Entfernung proportional zur
							// Flugzeit sein - wird fuer den Ausschluss der Bereich Art
							
							double distTest = aktuellerFelsen.Letzteposition.Entfernung_XY(aktuellerFelsen.Startposition);
							if (dist-distTest < distTest) {
								// naechste naechste Position
								aktuellerFelsen.SetPosition(x,y,frameNumber);
								return;
							}
						}
					} else {
						// Abstand - Soll etliches unter UnterkanteFluchtlinie liegen.
						dist = p.Entfernung(aktuellerFelsen.Startposition);
						if (dist < 10) {
							// naechste naechste Position
							aktuellerFelsen.SetPosition(x,y,frameNumber);
							return;
						}
					}
				}

						// jetzt wird es uninteressant:  es wird ein neues Objekt angelegt
				FutureAsteroid = new CAsteroid();
				FutureAsteroid.SetPosition(x,y,frameNumber);
				FutureAsteroid.Nummer = Asteroids.Count;
				FutureAsteroid.groesse = astGroesse;
				FutureAsteroid.Punktwert = Punktwert;
				// The radius is the numeric value of the size enum.
				FutureAsteroid.Radius = (int)astGroesse;
				FutureAsteroid.Serialnummer = ++serialnummer;
				// Large rocks are their own parent. Smaller ones start at 0 until CleanUpAsteroids
				// gives them one.
				if (FutureAsteroid.groesse == AsteroidGroesse.GROSS)
					FutureAsteroid.Parentnummer = FutureAsteroid.Serialnummer;
				else
					FutureAsteroid.Parentnummer = 0;

				FutureAsteroid.type = astType;
				Asteroids.Add(FutureAsteroid);
				AsteroidsHash.Add(FutureAsteroid.Serialnummer, FutureAsteroid);
			}
		}// setAsteroid
		#endregion

		#region cleanUp
		public static void CleanUpShots(int actualFrame) {
			CShot aktuellerSchuss;
			// The loop runs backwards so RemoveAt does not shift entries not yet visited. Any shot
			// not updated in actualFrame is dropped, together with its entries in each rock's hit
			// table.
			for (int i = Shots.Count-1; i>-1;i--) {
				aktuellerSchuss = Shots[i] as CShot;
				if (aktuellerSchuss.AktuellerFrame != actualFrame) {
					int sernr = aktuellerSchuss.Serialnummer;

					foreach (CAsteroid ast in Asteroids) {
						if (ast.Shots.ContainsKey(sernr)) 
							ast.Shots.Remove(sernr);
					}
					if (ShotsHash.ContainsKey(sernr)) ShotsHash.Remove(sernr);
					Shots.RemoveAt(i);
				}
			}
		} 

		public static void CleanUpAsteroids(int actualFrame) {
			CAsteroid aktuelleAsteroid;
			AsteroidGroesse ast_groesse=AsteroidGroesse.UNKNOWN;
			int ast_SNR=0;

			// Any rock not updated in actualFrame is dropped from the list and from the hashtable.
			for (int i = Asteroids.Count-1; i>-1;i--) {
				aktuelleAsteroid = Asteroids[i] as CAsteroid;
				if (aktuelleAsteroid.AktuellerFrame != actualFrame) {
					 ast_SNR = aktuelleAsteroid.Serialnummer;
					if (AsteroidsHash.ContainsKey(ast_SNR)) AsteroidsHash.Remove(ast_SNR);
					Asteroids.RemoveAt(i);
					ast_groesse = aktuelleAsteroid.groesse;
					// Small rocks do not split further, so they pass on no parent.
					if (ast_groesse == AsteroidGroesse.KLEIN) 
						ast_SNR=0;
					else
						ast_SNR = aktuelleAsteroid.Parentnummer;
				}
			}

			// The size and parent serial here come from the last asteroid removed in the loop,
			// which, since it runs backwards, is the one at the lowest index. A removed large or
			// medium rock passes its parent serial to every rock one size smaller that has no
			// parent yet. A removed large rock with serial 1005 gives Parentnummer 1005 to all
			// parentless medium rocks.
			if (ast_SNR > 0) {
				if (ast_groesse == AsteroidGroesse.GROSS) 
					ast_groesse = AsteroidGroesse.MITTEL;
				else if (ast_groesse == AsteroidGroesse.MITTEL) 
					ast_groesse = AsteroidGroesse.KLEIN;
				else
					TargetData.ConsoleWrite("Fehler in CleanUpAsteroids");
				foreach (CAsteroid ast in Asteroids) {
					if (ast.groesse == ast_groesse && ast.Parentnummer == 0) {
						ast.Parentnummer = ast_SNR;
					}
				}
			}
		}
		#endregion cleanUp


		// bleibt - das Recycling von Schussobjekten erfolgt:
		// bei der naechsten Position (ersetze bestehendes Schussobjekt)
		// oder das erste Mal durch Checkmode
		private static void checkTarget(CShot checkShot) {
			CPunkt shotPos, astPos;
			CAsteroid Getroffener = null;
			int actDist=0;
			int treffer = 1000;

			checkShot.Hit_Serialnummer = 0;
			checkShot.Hit_Frame = 0;

			int z;
			// The earlier hit result is cleared first, so a shot with fewer than two predicted
			// positions ends with no target.
			if (checkShot.FuturePositions.Count > 1) {
				
				foreach (CAsteroid aktuellerFelsen in Asteroids) {

					// The shot is removed from every rock's table before the skip checks below, so
					// an old prediction never survives, even on rocks that are now skipped.
					if (aktuellerFelsen.Shots.ContainsKey(checkShot.Serialnummer)) {
						aktuellerFelsen.Shots.Remove(checkShot.Serialnummer);
					}

					if (aktuellerFelsen.FuturePositions.Count <2) continue;

					actDist = aktuellerFelsen.Radius/2;
					// Rocks with fewer than ten predicted positions are not considered for a hit.
					if (aktuellerFelsen.FuturePositions.Count  < 10) continue;

					// Index z is the same future frame for shot and rock. A hit needs a gap below
					// half the rock's radius in integer division, so Radius 17 gives 8. A later
					// rock replaces the current hit only when its hit comes at an earlier frame.
					for (z =0; z<checkShot.FuturePositions.Count;z++) {
						shotPos = checkShot.FuturePositions[z] as CPunkt;
						astPos = aktuellerFelsen.FuturePositions[z] as CPunkt;
						int dist = (int)shotPos.Entfernung_XY(astPos);
						if (dist < actDist) {
							if (treffer > z) {
								treffer = z;
								Getroffener=aktuellerFelsen;
								break;
							}
						}
					}
				} // foreach
				if (Getroffener != null) {
					if (!Getroffener.Shots.ContainsKey(checkShot.Serialnummer)) {
						checkShot.Hit_Serialnummer = Getroffener.Serialnummer;
						checkShot.Hit_Frame = treffer;
						Getroffener.Shots.Add(checkShot.Serialnummer, treffer);
					} else {
						TargetData.ConsoleWriteLine("MIST - dürfte nicht sein");
						Getroffener.Shots[checkShot.Serialnummer] = treffer;
					}

				} // Getroffener != null
			} 
		} // checkTarget

		/// <summary>
		/// Returns the serial of the rock with the smallest positive HitShip. With no such rock,
		/// SNR comes back unchanged: HitShip values 7 and 3 give the serial of the rock with 3.
		/// </summary>
		public static int getCollisionObject(int SNR) {
			int returnValue = SNR;
			int min = 0x1fffff;

			TargetData.ConsoleWriteLine("Kollision ??");
			int nextFrame;
			ArrayList objects = getCollisionObjects();
			CAsteroid tmpAsteroid = null;
			foreach(int snr in objects) {
				if (AsteroidsHash.ContainsKey(snr)) {
					tmpAsteroid = (AsteroidsHash[snr] as CAsteroid);
					nextFrame=tmpAsteroid.HitShip;
					if (nextFrame>0) {
						if (nextFrame < min) {
							min=nextFrame;
							returnValue=tmpAsteroid.Serialnummer;
							TargetData.ConsoleWriteLine("Kollision: [{0}]-{1}",returnValue,min);
						}
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Serials of all rocks with a positive HitShip, in list order. The list is empty when none
		/// threaten the ship.
		/// </summary>
		public static ArrayList getCollisionObjects() {
			ArrayList target = new ArrayList(16);
			foreach(CAsteroid ast in Asteroids) {
				if (ast.HitShip >0) {
					target.Add(ast.Serialnummer);
				}
			}
			return target;
		}

		public int getNextDrehung(int SNR) {
			return SNR;
		}

	}

	
}

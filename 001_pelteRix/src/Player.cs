using System;
using System.Collections;
using System.Xml;
using System.Net;
using System.Net.Sockets;
using System.Timers;
using System.Threading;

namespace pelteRix
{
	public class Player
	{
		private Socket mySocket = null;
		private IPAddress server_ip = null;
		private XmlDocument xml_WorkDoc;
	    public Player(Socket sock,IPAddress server)
		{
			mySocket = sock;
			server_ip = server;
		}

		#region "Class-Methods"
		
		public void Run()
		{
			FramePacket packet;
			KeysPacket outgoing = new KeysPacket();
			GameStatus game = new GameStatus();
			int cannon = 1;
			CAsteroid tgrAsteroid = null;
			CSaucer tgrSaucer;
			CPunkt shipTarget = new CPunkt(524,524);
			Hashtable AsteroidDeleted = new Hashtable();
			int shipShots = 0;
			int	frameNumber = 0;
			int i = 0;
			int hyperspaceWait = 0;

			int abstand;
			int frameCounter = 0;

			char previousFrameno = '\0';
			bool fire_off = false;
			Random rand = new Random();
			int	target_angle = rand.Next(0, 359);
			CDrehung zielDrehung = CDrehung.getDrehung(target_angle);

			while(true)
			{
				Thread.Sleep(1);
				outgoing.ping++;
				// ping is a char, so it is wrapped by hand to stay within one byte, 0 to 255.
				if (outgoing.ping > 255) outgoing.ping = (char)0;
				SendPacket(outgoing);

				packet = ReceivePacket();
				if(packet!=null)
				{ 
					frameCounter ++;
					CTargets.Internal_counter = frameCounter;
					previousFrameno ++;
					// previousFrameno resyncs to the frame number received whenever a frame is
					// skipped or the ping echo lags more than two packets behind.
					if (packet.frameno != previousFrameno || (outgoing.ping - packet.ping > 2))
						previousFrameno = packet.frameno;
					frameNumber = packet.frameno;
					InterpretScreen(packet,game);
					outgoing.clear();
					// Asteroids are registered before CleanUpAsteroids(frameNumber), so the cleanup can
					// drop objects that were not refreshed with this frame number.
					for(i = 0; i < game.nasteroids; i++)
						CTargets.setAsteroid(game.asteroids[i].x,game.asteroids[i].y,frameNumber,game.asteroids[i].sf,game.asteroids[i].type,i);
					CTargets.CleanUpAsteroids(frameNumber);
					// Hier die Hitlist clearen, wenn das Schiff nicht im Spiel is.
					if(!game.ship_present) CTargets.clearHitlist();
					if(game.ship_present)
					{
						CTargets.setShip(game.ship_x,game.ship_y,game.ship_dx,game.ship_dy,frameNumber);
						CTargets.Saucer.Saucer_Present = false;
						if(game.saucer_present) 
						{
							CTargets.setSaucer(game.saucer_x,game.saucer_y,game.saucer_size,frameNumber);
							CTargets.Saucer.Saucer_Present = true;
						}

						for(i = 0; i < game.nshots; i++)
							CTargets.setShot(game.shots[i].x,game.shots[i].y,frameNumber,i);
						CTargets.CleanUpShots(frameNumber);

						// Prüft auf gelöschte Asteroiden
						AsteroidDeleted.Clear();				
						foreach(CShot tgrShot in CTargets.Shots)
						{
							if (tgrShot.Hit_Serialnummer>0)
							{
								if (CTargets.AsteroidsHash.ContainsKey(tgrShot.Hit_Serialnummer))
								{
									tgrAsteroid = CTargets.AsteroidsHash[tgrShot.Hit_Serialnummer] as CAsteroid;
									if (tgrAsteroid.groesse != AsteroidGroesse.GROSS)
									{
										if (!AsteroidDeleted.ContainsKey(tgrShot.Hit_Serialnummer))
										{
											AsteroidDeleted.Add(tgrShot.Hit_Serialnummer,1);
										}
										else
										{
											// i is reused as a scratch counter here, which is safe
											// only because the asteroid loop above has already
											// finished.
											i = (int)AsteroidDeleted[tgrShot.Hit_Serialnummer];
											i +=1;
											AsteroidDeleted[tgrShot.Hit_Serialnummer] = i;
										} 
									}
								}
							}
						}

						shipShots = 0;

						
						// Prüfung auf Hitlist:
						// Suche UFO 
						
                        bool inDirectShot = false;
						foreach(CShot tgrShot in CTargets.Shots)
						{
							switch(tgrShot.type )
							{
								case ShotType.SAUCER:
									// HitShip is read as the number of frames until this saucer
									// shot reaches the ship; negative means no hit, and only hits
									// under 10 frames are checked.
									i = tgrShot.HitShip;
									if (i >= 0)
									{
										if (i < 10) 
										{
											
                                            double shipEntf = tgrShot.Position.Entfernung_XY(CTargets.Ship.Position);
                                            double shipNextEntf = tgrShot.Berechneposition(1).Entfernung_XY(CTargets.Ship.Berechneposition(1)) ;
                                            double shipOverNextEntf = tgrShot.Berechneposition(2).Entfernung_XY(CTargets.Ship.Berechneposition(2)) ;
											// The ship escapes only if the shot is close now or in
											// the next two predicted frames. The limits narrow
											// from 40 to 30 to 20 as the prediction looks further
											// ahead.
											if (shipEntf < 40 
                                                || shipNextEntf < 30
                                                || shipOverNextEntf < 20) // Nur bei kurzer Distanz
											{
                                                TargetData.ConsoleWriteLine("{5} [{3}] Hit:{4} Aktuell:{0:#.0} Next:{1:#.0} OverNext:{2:#.0} HYPERSPAZI!! ", shipEntf,shipNextEntf,shipOverNextEntf, tgrShot.Serialnummer, i,frameCounter);
												inDirectShot = true;

											}
											else
												TargetData.ConsoleWriteLine("{5} [{3}] Hit:{4} Aktuell:{0:#.0} Next:{1:#.0} OverNext:{2:#.0}",  shipEntf,shipNextEntf,shipOverNextEntf, tgrShot.Serialnummer, i,frameCounter);
										}
										// Wenn der Schuss überfällig ist, soll er gelöscht werden
										tgrShot.AktuellerFrame = frameNumber-1;
									}
									break;
								case ShotType.SHIP:
									shipShots ++;
									break;
							}
						}

						// Wenn ein feindlicher Schuss nahe ist, schnell weg!
						if (inDirectShot)
						{
							TargetData.ConsoleWrite("{0}", outgoing.keys);
							outgoing.clear();
							outgoing.hyperspace(true);
							TargetData.ConsoleWriteLine("->{0}",outgoing.keys);

						}
						else
						{
							int hitSerialnummer = -1;
							CTargets.updateHitlist();

							// Prio-Einschub: wenn ein Asteroid in Spiel kommt, der 
							// Sofort aus sich selbst eine Kollision ergibt, schiessen
							// und keine Fadenkreuzaktion:
							if (CTargets.HitList.Count > 0 )
							{
								if (CTargets.HitList[0] is CAsteroid)
								{
									tgrAsteroid = CTargets.HitList[0] as CAsteroid;
									zielDrehung = tgrAsteroid.HitDrehung;
									hitSerialnummer = tgrAsteroid.Serialnummer;
								}
								else
								{
									tgrSaucer = CTargets.HitList[0] as CSaucer;
									zielDrehung = tgrSaucer.HitDrehung;
									// -999 marks the saucer as the target; any value other than -1
									// allows firing below.
									hitSerialnummer = -999;
								}
							}

							bool clearToFire = true;			
							// The difference of the two rotations is used as signed steps;
							// positive turns right and negative turns left.
							target_angle = zielDrehung - CTargets.Ship.Drehung;
							// When the wanted turn is over 100 steps the ship neither turns nor
							// fires this frame.
							if ( target_angle > 100) // negative Steuerung möglich
							{
								target_angle = 0; // sonst Schuß aufhalten
								clearToFire = false; // hält Schüsse auf :-)
							}


							// turn ship to target
							if(target_angle > 0) 
							{
								outgoing.right(true);
								// Fire is set only when the ship is exactly one turn step away
								// from the target, or already on it.
								fire_off = target_angle == cannon;
							}
							else 
								if (target_angle < 0) 
							{
								outgoing.left(true);
								fire_off = (target_angle == -cannon) ;
							}
							else 
							{
								fire_off = true;
							}


							// fire cannon
							if (frameCounter%2 == 0 && shipShots < CTargets.max_shots && hitSerialnummer != -1)
							{
								CTargets.hitSerialnummer = hitSerialnummer;
								outgoing.fire(fire_off && clearToFire);
								if (frameCounter > 999999 ) frameCounter -= 999999;
							}

							// thrust ship in direction of target
							CTargets.Ship.Move(ref outgoing, shipTarget);

							// With no ship, every key is dropped; with a ship, a nonzero hyperspaceWait
							// skips the hyperspace check for that many frames.
							if(!game.ship_present) outgoing.clear();
							// Notfall
							else if (hyperspaceWait > 0 )
							{
								hyperspaceWait--;
							}
							else
							{
								hyperspaceWait = inDirectShot?1:0;

								if (hyperspaceWait == 0)
								{
									// The loop stops at the first asteroid inside its radius, and
									// at most one hyperspace is triggered per frame.
									for (i = 0; i < CTargets.Asteroids.Count && hyperspaceWait == 0; i++)
									{
										tgrAsteroid = CTargets.Asteroids[i] as CAsteroid;
										// Distances use positions predicted one frame ahead; the
										// hyperspace radius is 50 for large, 30 for medium and 25
										// for small asteroids.
										abstand = (int)tgrAsteroid.Berechneposition(1).Entfernung_XY(CTargets.Ship.Berechneposition(1));			
										switch(tgrAsteroid.groesse)
										{
											case AsteroidGroesse.GROSS:
												hyperspaceWait = abstand <= 50?1:0;
												break;
											case AsteroidGroesse.MITTEL:
												hyperspaceWait = abstand <= 30?1:0;
												break;
											case AsteroidGroesse.KLEIN:
												hyperspaceWait = abstand <= 25?1:0;
												break;
										}
										if (hyperspaceWait == 1) 	
										{
											outgoing.clear();
											outgoing.hyperspace(true);
										}
									}
								}
								else
								{
									// Korrektur für den Fall, dass nach dem hyperspace der neue Frame kommt und
									// die Situation schon weniger gefährlich ist
									outgoing.clear();
									outgoing.hyperspace(true);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Older strategy with a lock onto fragments of one parent asteroid and a fallback search;
		/// Run uses only the hit list.
		/// </summary>
		public void Run_old() // Conventionelle Vorgehensweise    
		{
			FramePacket packet;
			KeysPacket outgoing = new KeysPacket();
			GameStatus game = new GameStatus();
			int i = 0;
			int cannon = 1;
			CDrehung shipDrehung;
			CAsteroid tgrAsteroid = null;
			CAsteroidTarget tgrTarget;
			ArrayList collisionAsteroids;
			CSaucer tgrSaucer;
			CPunkt shipTarget = new CPunkt(524,524);
			CPunkt tgrPunkt;
			Hashtable AsteroidDeleted = new Hashtable();
			int shipShots = 0;
			int	frameNumber = 0;
			int hyperspaceWait = 0;
			int abstand;
			int frameCounter = 0;

			int score=0;
			int entfernung=8191;
			int hitParentnummer = 0;
			int lastHitParentnummer = 0;
			
			char previousFrameno = '\0';
			bool fire_off = false;
			Random rand = new Random();
			int	target_angle = rand.Next(0, 359);
			CDrehung zielDrehung = CDrehung.getDrehung(target_angle);

			while(true)
			{
				Thread.Sleep(1);
				outgoing.ping++;
				if (outgoing.ping > 255) outgoing.ping = (char)0;
				SendPacket(outgoing);

				packet = ReceivePacket();
				if(packet!=null)
				{ 
					frameCounter ++;
					CTargets.Internal_counter = frameCounter;
					previousFrameno ++;
					if (packet.frameno != previousFrameno || (outgoing.ping - packet.ping > 2))
						previousFrameno = packet.frameno;
					frameNumber = packet.frameno;
					InterpretScreen(packet,game);
					outgoing.clear();
					for(i = 0; i < game.nasteroids; i++)
						CTargets.setAsteroid(game.asteroids[i].x,game.asteroids[i].y,frameNumber,game.asteroids[i].sf,game.asteroids[i].type,i);
					CTargets.CleanUpAsteroids(frameNumber);
                    // Hier die Hitlist clearen, wenn das Schiff nicht im Spiel is.
                    if (!game.ship_present)
                    {
                        CTargets.clearHitlist();
                    }
                    if(game.ship_present)
					{
						CTargets.setShip(game.ship_x,game.ship_y,game.ship_dx,game.ship_dy,frameNumber);
						CTargets.Saucer.Saucer_Present = false;
						if(game.saucer_present) 
						{
							CTargets.setSaucer(game.saucer_x,game.saucer_y,game.saucer_size,frameNumber);
							CTargets.Saucer.Saucer_Present = true;
						}

						for(i = 0; i < game.nshots; i++)
							CTargets.setShot(game.shots[i].x,game.shots[i].y,frameNumber,i);
						CTargets.CleanUpShots(frameNumber);

						// Prüft auf gelöschte Asteroiden
						AsteroidDeleted.Clear();				
						foreach(CShot tgrShot in CTargets.Shots)
						{
							if (tgrShot.Hit_Serialnummer>0)
							{
								if (CTargets.AsteroidsHash.ContainsKey(tgrShot.Hit_Serialnummer))
								{
									tgrAsteroid = CTargets.AsteroidsHash[tgrShot.Hit_Serialnummer] as CAsteroid;
									if (tgrAsteroid.groesse != AsteroidGroesse.GROSS)
									{
										if (!AsteroidDeleted.ContainsKey(tgrShot.Hit_Serialnummer))
										{
											AsteroidDeleted.Add(tgrShot.Hit_Serialnummer,1);
										}
										else
										{
											i = (int)AsteroidDeleted[tgrShot.Hit_Serialnummer];
											i +=1;
											AsteroidDeleted[tgrShot.Hit_Serialnummer] = i;
										} 
									}
								}
							}
						}

						shipShots = 0;

						
						// Prüfung auf Hitlist:
						// Suche UFO
						bool inDirectShot = false;
						foreach(CShot tgrShot in CTargets.Shots)
						{
							switch(tgrShot.type )
							{
								case ShotType.SAUCER:
									i = tgrShot.HitShip;
									// Here any saucer shot under 10 frames from a hit triggers
									// hyperspace, with no distance check.
									if (i >= 0 && i < 10) 
									{
										inDirectShot = true;
									}
									break;
								case ShotType.SHIP:
									shipShots ++;
									break;
							}
						}

						// Wenn ein Schuß im Anflug ist, in den Hyperspace.
						if (inDirectShot)
						{
							TargetData.ConsoleWrite("{0}", outgoing.keys);
							outgoing.clear();
							outgoing.hyperspace(true);
							TargetData.ConsoleWriteLine("->{0}",outgoing.keys);

						}
						else
						{
							int minAsteroidWinkel = 8191; // max Winkelabweichung
							int hitSerialnummer = -1;
							int minScore = 0;
	
							// Variante Soundbasiertes Fadenkreuz
							CTargets.updateHitlist();
							collisionAsteroids = CTargets.getCollisionObjects();
							if (CTargets.Saucer.Saucer_Present && CTargets.Saucer.Flugbahn != null) // Neytralisierung des Saucers
								if (inDirectShot && minAsteroidWinkel > 50 || !inDirectShot) 
									// Einfachheit halber, eigene asteroiden bei direktbedrohung nicht verwenden
								{
									hitSerialnummer = -999;
								}
							
							// Sofort den gleichen Zielasteroiden nehmen:
							if (hitParentnummer >0)
							{
								fire_off = false;
								if(lastHitParentnummer!=hitParentnummer)
								{
									TargetData.ConsoleWriteLine("PSNR:{0}",hitParentnummer);
									lastHitParentnummer=hitParentnummer;
								}

								if (inDirectShot)
								{
									// Reads the hash at key hitSerialnummer, which at this point may
									// be -1 or -999.
									tgrAsteroid = CTargets.AsteroidsHash[hitSerialnummer] as CAsteroid;
									if (tgrAsteroid.Parentnummer != hitParentnummer && tgrAsteroid.HitShip>40)
									{
										foreach(CAsteroid testAsteroid in CTargets.Asteroids)
										{
											if(!fire_off)
											{
												fire_off = testAsteroid.Parentnummer == hitParentnummer;
												if (fire_off)
												{
													hitSerialnummer = testAsteroid.Serialnummer;
													minAsteroidWinkel = testAsteroid.HitShip;
												}

											}
											else if (testAsteroid.Parentnummer == hitParentnummer && testAsteroid.HitShip < minAsteroidWinkel)
											{
												hitSerialnummer = testAsteroid.Serialnummer;
												minAsteroidWinkel = testAsteroid.HitShip;
											}
										}
									}
									else
										if(tgrAsteroid.groesse != AsteroidGroesse.KLEIN)
											hitParentnummer = tgrAsteroid.Parentnummer;
										else
											hitParentnummer = 0;
								}
								else
								{
									minScore = 1000;
									foreach (CAsteroid testAst in collisionAsteroids)
									{
										if(!fire_off)
										{
											fire_off = testAst.Parentnummer == hitParentnummer;
											if (fire_off)
											{
												tgrTarget = testAst.targetAsteroid;
												score = tgrTarget.abs_delta_drehung;
												minScore = score;
												hitSerialnummer = testAst.Serialnummer;
											}
											else
											{
												tgrTarget = testAst.targetAsteroid;
												score = tgrTarget.abs_delta_drehung;
												if (score < minScore)
												{
													minScore = score;
													hitSerialnummer = testAst.Serialnummer;
												}
											}
										}
									}
								}

								if(!fire_off) hitParentnummer = 0;
							}
							if (hitSerialnummer>0)
							{
								tgrAsteroid = CTargets.AsteroidsHash[hitSerialnummer] as CAsteroid;

								// A single collision candidate that would hit the ship in more
								// than 40 frames is dropped, which forces the fallback search.
								if (collisionAsteroids.Count == 1 && tgrAsteroid.HitShip > 40)
									hitSerialnummer = -1; // erzwungene Suche
							}
							// Notfallsuche (nix in collisionAsteroids)
							if (hitSerialnummer == -1)
							{
								// Variante: geringster Winkel + abstand:
								score = 0;
								minScore = 1000;
								minAsteroidWinkel = 8191;
								foreach(CAsteroid tgrAst in CTargets.Asteroids)
								{
									// Skipping asteroids that are already hit or already targeted
									// applies only when more than four asteroids are present.
									if (CTargets.Asteroids.Count > 4)
									{
										if (AsteroidDeleted.ContainsKey(tgrAst.Serialnummer)) continue;
										// Prüfung der Eigenen Torpedos:
										cannon = 0;
										foreach(CShot tgrShot in CTargets.Shots)
											if (tgrShot.type == ShotType.SHIP 
												&& tgrShot.Target_Serialnummer==tgrAst.Serialnummer) cannon +=1;
										// Asteroids with enough of the ship's own shots already
										// aimed at them are skipped: two for small and three for
										// medium.
										if (cannon == 2 && tgrAst.groesse == AsteroidGroesse.KLEIN
											|| cannon == 3 && tgrAst.groesse == AsteroidGroesse.MITTEL) 
											continue;
									}
									if (tgrAst.HitDrehung !=null)
									{
										tgrTarget = tgrAst.targetAsteroid;
										if (tgrTarget.P1!=null)
										{
											score = tgrTarget.abs_delta_drehung;
											// den Abstand zum vorgeflogenen Zielpunkt (P1) 
											// berechnen;
											entfernung = (int)tgrTarget.P1.Entfernung(CTargets.Ship.Position);

											// Score is angle plus the square root of the distance
											// to the lead point divided by the radius. For
											// example, angle 10, distance 400 and radius 4 give 10
											// + 20/4 = 15; the lowest score wins.
											score += (int)(Math.Sqrt(entfernung) / tgrAst.Radius);

											if(score < minScore)
											{
												minScore = score;
												hitSerialnummer = tgrAst.Serialnummer;
											}
										}
									}
								}
								// Variante: geringster Winkel + abstand:
								if (hitSerialnummer == -1)
								{
									score = 0;
									minScore = 100;
									minAsteroidWinkel = 8191;
									foreach(CAsteroid tgrAst in CTargets.Asteroids)
									{
										if (CTargets.Asteroids.Count > 4)
										{
											if (AsteroidDeleted.ContainsKey(tgrAst.Serialnummer)) continue;
											// Prüfung der Eigenen Torpedos:
											cannon = 0;
											foreach (CShot tgrShot in CTargets.Shots)
												if (tgrShot.type == ShotType.SHIP
													&& tgrShot.Target_Serialnummer == tgrAst.Serialnummer) cannon += 1;
											if (cannon == 1 && tgrAst.groesse == AsteroidGroesse.KLEIN
												|| cannon == 2 && tgrAst.groesse == AsteroidGroesse.MITTEL)
												continue;
										}
										// hier: ermittle den geringsten Winkel zum Ast auf der 
										// Bahn des Raumschiffgebietes
										shipDrehung = CTargets.Ship.Drehung;
										tgrPunkt = shipDrehung.Peilpunkt.geringsteEntfernung(shipDrehung.Drehlinie.Kreisschnittpunkt(CTargets.Ship.Shipgebiet));
										if (tgrPunkt == null)
											entfernung = (int)CTargets.Ship.Position.Entfernung_XY(tgrAst.Position);
										else
											entfernung = (int)tgrPunkt.Entfernung_XY(tgrAst.Position);
										// Larger asteroids get a bonus of four units per size
										// step, so they are picked first at equal distance.
										entfernung-= (int)tgrAst.groesse*4;

										if (entfernung<minAsteroidWinkel)
										{
											minAsteroidWinkel = entfernung;
											hitSerialnummer = tgrAst.Serialnummer;
										}

									}
								}
							}
							else
								hitParentnummer = 0;

							// cannon is reused above as a shot counter, so it is set back to 1
							// before it is used as the fire tolerance.
							cannon = 1;

							if (hitSerialnummer > 0)
							{
								// jedenfalls ist jetzt der Targetwinkel ein anderer 
								tgrAsteroid = CTargets.AsteroidsHash[hitSerialnummer] as CAsteroid;
								zielDrehung = tgrAsteroid.HitDrehung;
							}
							else 
								if (hitSerialnummer == -999)
							{
								tgrSaucer = CTargets.Saucer;
								zielDrehung = tgrSaucer.HitDrehung;
							}

							// Prio-Einschub: wenn ein Asteroid in Spiel kommt, der 
							// Sofort aus sich selbst eine Kollision ergibt, schiessen
							// und keine Fadenkreuzaktion:
							if (CTargets.HitList.Count > 0 )
							{
								// The hit list overrides every earlier target choice, but
								// hitSerialnummer still decides whether firing is allowed.
								inDirectShot = false;
								if (CTargets.HitList[0] is CAsteroid)
								{
									tgrAsteroid = CTargets.HitList[0] as CAsteroid;
									zielDrehung = tgrAsteroid.HitDrehung;
								}
								else
								{
									tgrSaucer = CTargets.HitList[0] as CSaucer;
									zielDrehung = tgrSaucer.HitDrehung;
								}
							}

							bool clearToFire = true;			
							target_angle = zielDrehung - CTargets.Ship.Drehung;
							if ( target_angle > 100) // negative Steuerung möglich
							{
								target_angle = 0; // sonst Schuß aufhalten
								clearToFire = false; // hält Schüsse auf :-)
							}


							// turn ship to target
							if(target_angle > 0) 
							{
								outgoing.right(true);
								fire_off = target_angle == cannon;
							}
							else 
								if (target_angle < 0) 
							{
								outgoing.left(true);
								fire_off = (target_angle == -cannon) ;
							}
							else 
							{
								fire_off = true;
							}


							// fire cannon
							if (frameCounter%2 == 0 && shipShots < CTargets.max_shots && hitSerialnummer != -1)
							{
								CTargets.hitSerialnummer = hitSerialnummer;
								outgoing.fire(fire_off && clearToFire);
								if (frameCounter > 999999 ) frameCounter -= 999999;
							}

							// thrust ship in direction of target
							CTargets.Ship.Move(ref outgoing, shipTarget);

							if(!game.ship_present) outgoing.clear();
							// Notfall
							else if (hyperspaceWait > 0)
							{
								hyperspaceWait--;
							}
							else
							{
								hyperspaceWait = inDirectShot?1:0;

								if (hyperspaceWait == 0)
								{
									for (i = 0; i < CTargets.Asteroids.Count && hyperspaceWait == 0; i++)
									{
										tgrAsteroid = CTargets.Asteroids[i] as CAsteroid;
										abstand = (int)tgrAsteroid.Berechneposition(1).Entfernung_XY(CTargets.Ship.Berechneposition(1));			
										switch(tgrAsteroid.groesse)
										{
											case AsteroidGroesse.GROSS:
												hyperspaceWait = abstand <= 50?1:0;
												break;
											case AsteroidGroesse.MITTEL:
												hyperspaceWait = abstand <= 30?1:0;
												break;
											case AsteroidGroesse.KLEIN:
												hyperspaceWait = abstand <= 25?1:0;
												break;
										}
										if (hyperspaceWait == 1) 	
										{
											outgoing.clear();
											outgoing.hyperspace(true);
										}
									}
								}
								else
								{
									// Korrektur für den Fall, dass nach dem hyperspace der neue Frame kommt und
									// die Situation schon weniger gefährlich ist
									outgoing.clear();
									outgoing.hyperspace(true);
								}
							}
						}
					}
				}
			}
		}
		#endregion

		#region "Hilfmethoden"

		private void InterpretScreen(FramePacket packet, GameStatus game)
		{
			ushort[] screen = packet.vectorram2;
			int x = 0, y = 0;
			int vx, vy;
			int dx = 0, dy = 0;
			int state = 0;
			int i, sf = 0, brightness;
			int pframeno = packet.frameno;
			game.clear();
			// Only frames whose second vector-RAM word is 0xE0 or 0xE2 are decoded; any other
			// frame leaves the game state cleared by game.clear(), so nothing is seen that frame.
			if(packet.vectorram[1] != 0xE0 && packet.vectorram[1] != 0xE2) return;
			// The loop stops at 512, so screen must hold at least 514 words because two-word
			// opcodes read screen[i + 1].
			for(i = 1; i < 513; i++)
			{
				// Shift binds tighter than &, so this masks with 15 << 12 and keeps only the top
				// four bits of the word; opcode is that value, 0 to 15.
				int opcode = (screen[i] & 15 << 12) >> 12;
				

				switch(opcode)
				{
					// Opcode 10 sets the beam position; sf keeps the top four bits of the second
					// word, and the next opcode 12 stores it as the asteroid's sf or the saucer size.
					case 10:
						y = screen[i] & 0x3FF;
						x = screen[i + 1] & 0x3FF;
						sf = screen[i + 1] >> 12;
						break;
					case 11:
						return;
					case 12:
						// The low twelve bits name the drawn shape; only the listed codes are
						// recognised and all others are ignored.
						int type = screen[i] & 4095;
						switch(type)
						{
							case 2291: // small asteroids
								// Asteroids past the array length are dropped silently, so
								// game.nasteroids never exceeds game.asteroids.Length.
								if (game.nasteroids < game.asteroids.Length)
								{
									game.asteroids[game.nasteroids].set(x, y, 1, sf,pframeno,game.nasteroids);
									game.nasteroids++;
								}
								break;
							case 2303: // medium asteroids
								if (game.nasteroids < game.asteroids.Length)
								{
									game.asteroids[game.nasteroids].set(x, y, 2, sf,pframeno,game.nasteroids);
									game.nasteroids++;
								}
								break;
							case 2317: // large asteroid 
								if (game.nasteroids < game.asteroids.Length)
								{
									game.asteroids[game.nasteroids].set(x, y, 3, sf,pframeno,game.nasteroids);
									game.nasteroids++;
								}
								break;
							case 2330: // huge asteroid 
								if (game.nasteroids < game.asteroids.Length)
								{
									game.asteroids[game.nasteroids].set(x, y, 4, sf,pframeno,game.nasteroids);
									game.nasteroids++;
								}
								break;
							case 2345: // flying saucer 
								game.saucer_present = true; 
								game.saucer_x = x;
								game.saucer_y = y;
								game.saucer_size = sf; 
								break;
						}
						break;
					case 13:
					case 14:
						return;
					case 15:
						break;
				}
				if(opcode < 10)
				{
					vy = screen[i] & 0x3FF; if((screen[i] & 0x400) != 0) vy = -vy;
					vx = screen[i + 1] & 0x3FF; if((screen[i + 1] & 0x400) != 0) vx = -vx;
					brightness = screen[i + 1] >> 12;
					// A zero-length vector at full brightness 0xF is counted as a shot; shots past
					// the array length are dropped.
					if(vx == 0 && vy == 0 && brightness == 0xF && game.nshots < game.shots.Length)
					{
						game.shots[game.nshots++].set(x, y, pframeno);
					}
					// The ship is taken from two back-to-back opcode-6 vectors at brightness 0xC
					// with both components nonzero. The first stores its delta, and the second
					// sets the position and the direction as the difference of the two deltas.
					if(opcode == 6 && brightness == 0xC && vx != 0 && vy != 0)
					{
						switch(state)
						{
							case 0:
								dx = vx; 
								dy = vy;
								state++;
								break;
							case 1:
								game.ship_present = true; 
								game.ship_x = x; 
								game.ship_y = y; 
								game.ship_dx = dx - vx; 
								game.ship_dy = dy - vy;
								state++;
								break;
						}
					}
					else
					{
						// Any other short vector between the two ship vectors resets the match, so
						// a lone ship-like vector is never taken as the ship.
						if(state == 1) state = 0; 
					}
				}
				// Opcodes up to 10 take two words, so the second word is skipped here; this is
				// also why case 10 and the opcode < 10 branch read screen[i + 1].
				if(opcode <= 10) i++;
			}
		}

		public FramePacket ReceivePacket()
		{
			// This never blocks; null means no datagram is waiting, and Run then only sends the
			// next key packet.
			if(mySocket.Available == 0) return null;
			// Port 1979 must match SendPacket; the endpoint passed by ref is replaced with the
			// sender's address.
			EndPoint server = new IPEndPoint(server_ip, 1979);

			// The buffer is sized to all bytes pending on the socket. If ReceiveFrom throws, the
			// exception is logged and no frame is returned.
			byte[] buffer = new byte[mySocket.Available]; // make big enough to hold datagram

			// Get data from socket object and populate buffer
			try
			{
				mySocket.ReceiveFrom(buffer, ref server);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception in ReceivePacket():" + e.Message);
				return null;
			}

			// Create new FramePacket object from data in buffer
			return FramePacket.FromByteArray(buffer);
		}

		private void SendPacket(KeysPacket packet)
		{
			// Create a buffer containing KeysPacket data
			byte[] buffer = packet.ToByteArray();

			// Send buffer to server
			mySocket.SendTo(buffer, buffer.Length, SocketFlags.None, new IPEndPoint(server_ip, 1979));
		}

		#endregion
	}

	
}

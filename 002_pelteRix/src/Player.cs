/*
 * Runs a bot that plays over UDP. Each loop iteration sends the key packet built during the
 * previous frame, polls for a frame packet, and decodes its vector-drawing words into a GameStatus
 * with InterpretScreen. The ship, asteroids, saucer and shots are then pushed into the shared
 * CTargets tracker. From that state, Run picks a target (an asteroid serial, -999 for the saucer,
 * or -1 for none) and sets rotate, fire, thrust or hyperspace keys. Those keys are held in
 * my_packet until the next SendPacket call.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections;
using System.Xml;

namespace pelteRix
{
	public class Player
	{
		private Socket mySocket;
		private IPAddress server_ip;

		private XmlDocument xml_WorkDoc;

		/// <summary>
		/// Only stores the socket and server address. SendPacket and ReceivePacket always address
		/// server_ip on port 1979.
		/// </summary>
		public Player(Socket sock, IPAddress server)
		{
			this.mySocket = sock;
			server_ip=server;
			
		}

		/// <summary>
		/// Never returns; every pass of the endless loop is one poll of the server.
		/// </summary>
		public void Run()
		{
			FramePacket packet;

			KeysPacket my_packet = new KeysPacket();

			GameStatus ACTUAL_GAMESTATUS = new GameStatus();
			CDrehung shipDrehung;
			CAsteroid al_asteroid = null;
			CAsteroidTarget al_target;
			ArrayList collisionAsteroids = new ArrayList(128);
			CSaucer  aSaucer ;

			CPunkt punkt_geradeaus = new CPunkt(524, 524);
			CPunkt Peilpunkt;
			
			// Rebuilt every frame: maps an asteroid serial to the number of tracked shots whose
			// Hit_Serialnummer names it. GROSS asteroids are never counted.
			Hashtable AsterHits = new Hashtable();
			int i ;
			int frames = 0;
			int entfernung;
			int frame_number=0;
			int drehung, min, hitFrames, hitSerialnummer;
			int hitParentnummer = 0;
			int score, lastHitParentnummer=0;
			int anz_shots=0;
			bool shoot = false;
			bool childFound = false;
			char last_framenumber=(char)0;
			bool hyperspaz = false;
			bool neues_Ziel = false;
			bool inDirectShot = false;
			System.Random rand = new Random();

			// Gives zielDrehung a non-null start value, so the subtraction at the turn step works
			// even before any target has been chosen.
			int startWinkel =rand.Next(0,359);
			int gegendrehung;
			CDrehung zielDrehung =  CDrehung.getDrehung(startWinkel) ;
									

            while (true)
            {
                Thread.Sleep(1);
				my_packet.ping++;

				if(my_packet.ping>255) my_packet.ping=(char)0; //	Wrap Around

				// my_packet still holds the keys decided for the last decoded frame; they are sent
				// again on every pass until a new frame arrives.
				SendPacket(my_packet);

                packet = ReceivePacket();
				
                // With no datagram waiting, the loop skips all game logic, and the same keys are
                // resent after the next 1 ms sleep.
                if (packet == null) continue;

				frames++;

				// The condition always advances last_framenumber by one. On a skipped frame, or a
				// ping lag of more than 2, it is then resynced to the server's frame number.
				if(packet.frameno != ++last_framenumber || my_packet.ping-packet.ping>2) 
				{
					last_framenumber=packet.frameno;
				}


				frame_number = packet.frameno;

				InterpretScreen(packet, ACTUAL_GAMESTATUS);

				// The keys are cleared only after a frame has been decoded, so each frame's
				// decisions start from an empty key set.
				my_packet.clear();	
														
				for(i=0; i<ACTUAL_GAMESTATUS.nasteroids; i++)
				{
					CTargets.setAsteroid(ACTUAL_GAMESTATUS.asteroids[i].x,ACTUAL_GAMESTATUS.asteroids[i].y,frame_number,
						ACTUAL_GAMESTATUS.asteroids[i].sf,ACTUAL_GAMESTATUS.asteroids[i].type,i);
				}		
				// Cleaning up after all asteroids of this frame have been set lets the tracker
				// drop entries that were not refreshed with frame_number.
				CTargets.CleanUpAsteroids(frame_number);

				if(ACTUAL_GAMESTATUS.ship_present)
				{
					//	Ship
					CTargets.setShip(ACTUAL_GAMESTATUS.ship_x,ACTUAL_GAMESTATUS.ship_y,ACTUAL_GAMESTATUS.ship_dx,ACTUAL_GAMESTATUS.ship_dy,frame_number);

					//	Saucer
					CTargets.Saucer.Saucer_Present=false;
					if(ACTUAL_GAMESTATUS.saucer_present)
					{
						CTargets.setSaucer(ACTUAL_GAMESTATUS.saucer_x,ACTUAL_GAMESTATUS.saucer_y,
							ACTUAL_GAMESTATUS.saucer_size,
							frame_number);
						CTargets.Saucer.Saucer_Present=true;
					}
					//	Ship Shots
					for(i=0; i<ACTUAL_GAMESTATUS.nshots;i++)
					{
						CTargets.setShot(ACTUAL_GAMESTATUS.shots[i].x, ACTUAL_GAMESTATUS.shots[i].y, frame_number,i);
					}
					CTargets.CleanUpShots(frame_number);

					AsterHits.Clear();

					//	Doppelte Anpeilungen vermeiden
					foreach(CShot cs in CTargets.Shots)
					{
						if(cs.Hit_Serialnummer>0 && CTargets.AsteroidsHash.ContainsKey(cs.Hit_Serialnummer))
						{
							al_asteroid =CTargets.AsteroidsHash[cs.Hit_Serialnummer] as CAsteroid;
							
							if(al_asteroid.groesse==AsteroidGroesse.GROSS)
							{
								continue;
							}
							if(!AsterHits.ContainsKey(cs.Hit_Serialnummer))
							{
								AsterHits.Add(cs.Hit_Serialnummer,1) ;
							}
							else
							{
								i = (int) AsterHits[cs.Hit_Serialnummer];
								i++;
								AsterHits[cs.Hit_Serialnummer] = i;
							}
						}
					}
					//
					//	mein neuer Schuss und feindlicher Schuss
					//
					anz_shots = 0;
					inDirectShot =false;
					// Counts the bot's own live shots into anz_shots and checks each saucer shot.
					// A hit predicted in under 10 frames, with the shot within 35 of the ship now,
					// 25 one frame ahead or 20 two frames ahead, sets inDirectShot.
					foreach( CShot cs in CTargets.Shots)
					{
						switch(cs.type)
						{

							case ShotType.SAUCER:
								hitFrames = cs.HitShip;
								if(hitFrames>=0)
								{
									if(hitFrames<10)
									{
										double shipEntf = cs.Position.Entfernung_XY(CTargets.Ship.Position);
										double shipNextEntf = cs.Berechneposition(1).Entfernung_XY(CTargets.Ship.Berechneposition(1));
										double shipOverNextEntf = cs.Berechneposition(2).Entfernung_XY(CTargets.Ship.Berechneposition(2));

										if(shipEntf<35 || shipNextEntf<25 ||  shipOverNextEntf<20)
										{
											TargetData.ConsoleWriteLine("{5} [{3}] Hit:{4} Aktuell:{0:#.0} Next:{1:#.0} OverNext:{2:#.0} HYPERSPAZI!! ",
												shipEntf,shipNextEntf,shipOverNextEntf,cs.Serialnummer,hitFrames,frames);
											inDirectShot = true;
										}
										else
										{
											TargetData.ConsoleWriteLine("{5} [{3}] Hit:{4} Aktuell:{0:#.0} Next:{1:#.0} OverNext:{2:#.0}",
												shipEntf,shipNextEntf,shipOverNextEntf,cs.Serialnummer,hitFrames,frames);
										}
									}
								}
								break;
							case ShotType.SHIP:
								anz_shots++;
								break;
						}
						// Once inDirectShot is set, it stays true for the rest of this loop. Every
						// later shot then clears the keys again and presses only hyperspace.
						if(inDirectShot)
						{
							TargetData.ConsoleWrite("{0}",my_packet.keys);
							my_packet.clear();	
							
							my_packet.hyperspace(true);
							TargetData.ConsoleWriteLine("->{0}",my_packet.keys);
						}
						else
						{
						}
					}

					// Target sentinels used from here on: -1 means no target, -999 means the
					// saucer, and any positive value is an asteroid serial.
					min=8191; 
					hitSerialnummer=-1;
					neues_Ziel = false;
					int closest=0;

					
				
					collisionAsteroids.Clear();
					foreach(int snr in CTargets.getCollisionObjects()) collisionAsteroids.Add(CTargets.AsteroidsHash[snr]);

					// The first choice is the collision object proposed by CTargets; later steps
					// may replace it.
					hitSerialnummer = CTargets.getCollisionObject(-1);


					//// Suche nach Aufteilung des letzt beschossenen Asteroiden

					if(hitParentnummer >0)
					{
						childFound=false;
						if(lastHitParentnummer!=hitParentnummer)
						{
							TargetData.ConsoleWriteLine("PSNR:{0}",hitParentnummer);
							lastHitParentnummer=hitParentnummer;
						}
 						if(neues_Ziel)
						{
							al_asteroid = CTargets.AsteroidsHash[hitSerialnummer] as CAsteroid;
							if(al_asteroid.Parentnummer!=hitParentnummer && al_asteroid.HitShip>40)
							{
								foreach (CAsteroid testAsteroid	in CTargets.Asteroids)
								{
									if(!childFound )
									{
										childFound = testAsteroid.Parentnummer==hitParentnummer;
										if(childFound)
										{
											hitSerialnummer = testAsteroid.Serialnummer;
											min = testAsteroid.HitShip;
										}
									}
									else
									{
										if(testAsteroid.Parentnummer==hitParentnummer)
										{
											if(testAsteroid.HitShip<min)
											{
												hitSerialnummer = testAsteroid.Serialnummer;
												min = testAsteroid.HitShip;
											}
										}
									}
								}
							}
							else
							{
								if(al_asteroid.groesse!=AsteroidGroesse.KLEIN)
									hitParentnummer=al_asteroid.Parentnummer;
								else 
									hitParentnummer=0;
							}
						}
						else
						{
							// Walks the collision asteroids in order. Until the first child of
							// hitParentnummer appears, a non-child with a lower abs_delta_drehung,
							// starting from 1000, is taken. The first child found then overrides
							// that choice, and nothing after it is examined.
							min=1000;
							foreach (CAsteroid testAsteroid	in collisionAsteroids)
							{
								if(!childFound )
								{
									childFound = testAsteroid.Parentnummer==hitParentnummer;
									if(childFound)
									{
										al_target = testAsteroid.targetAsteroid;
										score = al_target.abs_delta_drehung;
										min = score;
										hitSerialnummer = testAsteroid.Serialnummer;
									}
									else
									{
										al_target = testAsteroid.targetAsteroid;
										score = al_target.abs_delta_drehung;
										if(score<min)
										{
											min = score;
											hitSerialnummer = testAsteroid.Serialnummer;
										}
									}
								}
							}
						}
						//
						//	testAsteroid existiert nicht mehr	- > Vorgänger löschen
						if(!childFound) hitParentnummer=0;
					}
					//
					//	Raumschiff nur verfolgen
					//	wenn keiner näher ist.
					if(CTargets.Saucer.Saucer_Present && CTargets.Saucer.Flugbahn != null)
					{
						//
						//	Neues Ziel wenn noch keines da ist.
						//	oder das alte Ziel war nicht das Raumschiff.
						//
						if ((neues_Ziel && min>50) || !neues_Ziel)
						{
							hitSerialnummer=-999;
						}
					}
						
					if(hitSerialnummer>0)
					{
						al_asteroid = CTargets.AsteroidsHash[hitSerialnummer] as CAsteroid; 
						// A lone collision candidate that is more than 40 frames from hitting the
						// ship is dropped, and the search below runs instead.
						if(collisionAsteroids.Count==1 && al_asteroid.HitShip>40) hitSerialnummer=-1;
					}


					//	was anderes suchen:);
					//
					//	Asteroid2 der mit dem kürzesten Weg
					//
					if(hitSerialnummer==-1)
					{
						min=1000;

                        foreach (CAsteroid testAsteroid in CTargets.Asteroids) 
						{
							// The filtering applies only with more than 4 asteroids on screen. It
							// skips rocks already counted in AsterHits, KLEIN rocks with exactly 2
							// own shots aimed at them, and MITTEL rocks with exactly 3.
							if(CTargets.Asteroids.Count>4)
							{
								if(AsterHits.ContainsKey(testAsteroid.Serialnummer))
								{
									continue;						
								}
								i=0;
								foreach(CShot cs in CTargets.Shots)
								{
									if(cs.type==ShotType.SHIP && cs.Target_Serialnummer==testAsteroid.Serialnummer) i++;	
								}
								if(i==2 && testAsteroid.groesse==AsteroidGroesse.KLEIN)
								{
									continue;
								}
								if(i==3 && testAsteroid.groesse==AsteroidGroesse.MITTEL)
								{
									continue;
								}
							}
							if(testAsteroid.HitDrehung!=null)
							{
								al_target = testAsteroid.targetAsteroid;
								if(al_target.P1!=null)
								{
									score = al_target.abs_delta_drehung;
									closest=(int)al_target.P1.Entfernung(CTargets.Ship.Position);
									// The score is the turn distance plus a truncated
									// sqrt(Entfernung)/Radius. For example, abs_delta_drehung 3,
									// Entfernung 400 and Radius 10 give 3 + 20/10 = 5, and the
									// lowest score wins.
									score+=(int)(Math.Sqrt(closest)/testAsteroid.Radius);
                                    if (score < min)
                                    {
                                        min = score;
                                        hitSerialnummer = testAsteroid.Serialnummer;
                                    }
                                }
                                else
								{
								}
							}
							else
							{
								// Asteroids with no HitDrehung cannot be scored; they are only
								// logged.
								if(testAsteroid.Aktuelleposition!=null)
								{
									al_target = testAsteroid.targetAsteroid;
								}
				   				TargetData.ConsoleWriteLine(" [{0}]al_asteroid.HitDrehung != null",testAsteroid.Serialnummer);
							}
						}
						//
						//	besten Asteroid eliminieren
						//	Kürzeste Entfernung zu einem der Asteroiden
						if(hitSerialnummer==-1)
						{
							min=100;
							closest=8191;
							foreach (CAsteroid testAsteroid in CTargets.Asteroids)
							{
								if(CTargets.Asteroids.Count>4)
								{
									if(AsterHits.ContainsKey( testAsteroid.Serialnummer))
									{
										continue;						
									}
									i=0;
									foreach(CShot cs in CTargets.Shots)
									{
										if(cs.type==ShotType.SHIP && cs.Target_Serialnummer==testAsteroid.Serialnummer) i++;	
									}
									if(i==1 && testAsteroid.groesse==AsteroidGroesse.KLEIN)
									{
										continue;
									}
									if(i==2 && testAsteroid.groesse==AsteroidGroesse.MITTEL)
									{
										continue;
									}
								}
								shipDrehung = CTargets.Ship.Drehung;
								// The distance is measured from the aim point nearest the ship
								// area on the current rotation line. If no such point exists, the
								// ship position is used instead.
								Peilpunkt = shipDrehung.Peilpunkt.geringsteEntfernung(shipDrehung.Drehlinie.Kreisschnittpunkt(CTargets.Ship.Shipgebiet));
								if(Peilpunkt == null)
									entfernung = (int)CTargets.Ship.Position.Entfernung_XY(testAsteroid.Position);
								else
									entfernung = (int)Peilpunkt.Entfernung_XY(testAsteroid.Position);
								// Bigger rocks look closer. For two rocks each 200 away, a GROSS
								// one scores 40 and a KLEIN one 168, so the GROSS one is chosen.
								entfernung -=(int)testAsteroid.groesse*4; 
								if(entfernung<closest)
								{
									closest=entfernung;
									hitSerialnummer=testAsteroid.Serialnummer;
								}
							}
						}
					}
					
					else hitParentnummer=0;

					// One rotation step: firing is allowed when the ship is at most this far from
					// the target rotation.
					drehung=1;
					if(hitSerialnummer>0)
					{
						al_asteroid =CTargets.AsteroidsHash[hitSerialnummer] as CAsteroid; 
						zielDrehung = al_asteroid.HitDrehung;
						// Without a precomputed hit rotation, the ship aims straight at the
						// target's current position.
						if(zielDrehung==null)
							zielDrehung = CDrehung.getDrehung((int)CDrehung.berechneWinkel(CTargets.Ship.Aktuelleposition,al_asteroid.Aktuelleposition));
					}
					else if(hitSerialnummer==-999)
					{
						aSaucer = CTargets.Saucer;
						zielDrehung = aSaucer.HitDrehung;
						if(zielDrehung==null)
						{
							zielDrehung =CDrehung.getDrehung((int)CDrehung.berechneWinkel(CTargets.Ship.Aktuelleposition,aSaucer.Aktuelleposition));
						}
					}
					// The sign of the difference picks the turn key. The difference is 0 or ±1
					// when shoot is set, so fire and turn can be pressed in the same frame.
					gegendrehung = zielDrehung - CTargets.Ship.Drehung;
				
					if(gegendrehung>0)
					{
						my_packet.right(true);	
						if(gegendrehung==drehung) shoot =true;
						else shoot = false;
					}
					else if(gegendrehung<0)
					{
						my_packet.left(true);	
						if(gegendrehung==-drehung) shoot =true;
						else shoot = false;
					}
					else shoot =true;
				
					// Fire is considered only on even frames, while fewer than 4 own shots are
					// alive and a target exists; -999 also fires, at the saucer.
					if((frames%2)==0 && anz_shots<4 && hitSerialnummer!=-1)
					{
						CTargets.hitSerialnummer= hitSerialnummer;	
						my_packet.fire(shoot);
						// Pulls the counter back by 999999, which keeps it from overflowing while
						// preserving its parity for the even-frame check.
						if(frames>999999) frames-=999999;
					}
					if(hitSerialnummer>0 && al_asteroid!=null && al_asteroid.groesse==AsteroidGroesse.GROSS && shoot)
					{
						// Thrust is used only while aligned on a GROSS target that is more than
						// 200 away and while the ship is nearly at rest (speed below 1).
						if(CTargets.Ship.Fluggeschwindigkeit<1 && al_asteroid.ShipDistance>200)
							my_packet.thrust(true);
					}
					//
					//	Schub
					//
					CTargets.Ship.Move(ref my_packet,punkt_geradeaus);

					if(!ACTUAL_GAMESTATUS.ship_present)
					{
						my_packet.clear();	
					}
					else
					{
						//	Hyperspace zuschlagen wenn der Asteroid im nächsten Frame sehr nah ist.
						if(hyperspaz)
						{
							hyperspaz=false;
						}
						else
						{
							hyperspaz = inDirectShot; 
							if(!hyperspaz)
							{
								// The condition stops the loop at the first asteroid that triggers
								// hyperspace; only the distance predicted one frame ahead counts.
								for(i=0; i<CTargets.Asteroids.Count && !hyperspaz; i++)
								{
									al_asteroid  = CTargets.Asteroids[i] as CAsteroid;
									int abstand=(int)al_asteroid.Berechneposition(1).Entfernung_XY(CTargets.Ship.Berechneposition(1));
					
									// The trigger distance grows with size: 50 for GROSS, 30 for
									// MITTEL and 25 for KLEIN. Other groesse values never trigger.
									switch(al_asteroid.groesse)
									{
										case AsteroidGroesse.GROSS:
											if(abstand<=50)
												hyperspaz=true;
											break;
										case AsteroidGroesse.MITTEL:
											if(abstand<=30)
												hyperspaz=true;
											break;
										case AsteroidGroesse.KLEIN:
											if(abstand<=25)
												hyperspaz=true;
											break;
									}
					
									if(hyperspaz)
									{
										TargetData.ConsoleWriteLine("Hyperspace: {0} {1}",abstand,al_asteroid.groesse);
										my_packet.clear();	
										my_packet.hyperspace(true);
									}
								}
							}
							else
							{
								my_packet.clear();	
								my_packet.hyperspace(true);
							}
						}
					}
				}

			}
		}

		/// <summary>
		/// Fills game from the vector words in vectorram2. The last XY word sets a current
		/// position, and later drawing words found at that position are recorded as asteroids, the
		/// saucer, shots or the ship.
		/// </summary>
		void InterpretScreen(FramePacket packet, GameStatus game)
		{
			ushort[] regs = packet.vectorram2;

			int x=0, y=0;
			int sf=0;
			int shipdy=0,shipdx=0;
			int ship_data = 0;
			int frame_number = packet.frameno;

			game.clear();


			// Frames whose vectorram[1] is neither 224 nor 226 leave game empty, because clear has
			// already run.
			if(packet.vectorram[1] != 224 && packet.vectorram[1] != 226) return;
			for(int PC = 1; PC < 513; PC++)
			{
				// The top 4 bits of each word select the instruction.
				int opcode = regs[PC] >> 12;
				switch(opcode)
				{
//XY
					case 10:
						// Both coordinates are 10 bits wide (0 to 1023); sf comes from the top 4
						// bits of the second word.
						y = regs[PC]&1023;
						x = regs[PC + 1]&1023;
						sf = regs[PC + 1] >> 12;
						break;
//STOP
					case 11:
						return;

					case 12:
						// The low 12 bits select which shape is drawn at the current position.
						int st = (regs[PC]&0xFFF);
						switch (st)
						{
							case 0x8F3:
								//
								//	Groesster Asteroid
								//
								game.asteroids[game.nasteroids].set(x, y,1,sf,frame_number,game.nasteroids);
								game.nasteroids++;
								break;
							case 0x8FF:
								//
								//	Mittlerer Asteroid
								//
								game.asteroids[game.nasteroids].set(x, y,2,sf,frame_number,game.nasteroids);
								game.nasteroids++;
								break;
							case 0x90D:
								//
								//	Kleiner Asteroid
								//
								game.asteroids[game.nasteroids].set(x, y,3,sf,frame_number,game.nasteroids);
								game.nasteroids++;
								break;
							case 0x91A:
								// This is a fourth asteroid variant, stored with type 4.
								game.asteroids[game.nasteroids].set(x, y,4,sf,frame_number,game.nasteroids);
								game.nasteroids++;
								break;

							// The saucer size is the sf value from the preceding XY word.
							case 0x929:
								//
								//	Neues Raumschiff
								//
								game.saucer_present=true;
								game.saucer_x=x;						
								game.saucer_y=y;						
								game.saucer_size=sf;
								break;
						}


						break;
//BLANK
					case 13:
						return;

					case 14:
						return;

					case 15:
						//
						//	Leerlauf
						//
						break;


					default:
						// Bit 1024 is a sign flag over a 10-bit magnitude, so a word with value
						// 1024|5 gives -5.
						int sy = regs[PC]&1023         ;if((regs[PC]&1024)!=0) sy = -sy;
						int sx = regs[PC+1]&1023 ;if((regs[PC+1]&1024)!=0) sx = -sx;
						int brightness =(regs[PC+1])>>12        ;       /* Intensity */

						// A zero-length vector at brightness 15 is recorded as a shot at the
						// current position.
						if (sx==0 && sy==0 && brightness == 15)
						{
							game.shots[game.nshots].set(x,y,frame_number);
							game.nshots++;
						}

						// Two consecutive opcode-6 vectors at brightness 12 with nonzero deltas
						// identify the ship. For example, deltas (10,-5) then (4,3) give ship_dx =
						// 6 and ship_dy = -8.
						if(opcode == 6 && brightness ==12  && sx !=0 && sy != 0)
						{
							switch(ship_data)
							{
								case 0:
									shipdx = sx;
									shipdy = sy;
									ship_data++;
									break;

								case 1:
									//
									//	Raumschiff gefunden
									//
									//	Pixelwert Variance von X-Werten
									//						  von Y-Werten
									//
									game.ship_present = true;
									game.ship_x = x;
									game.ship_y = y;
									game.ship_dx = shipdx - sx;
									game.ship_dy = shipdy - sy;
								
									ship_data++;

									break;
							}
						}
						else
						{
							// Any other vector between the pair resets the match. After the second
							// vector, ship_data is 2, and later vectors no longer change the ship.
							if(ship_data==1) ship_data = 0;
						}
						break;
				}



				// Opcodes 0 to 10 use two words, so the second word is skipped here, in addition
				// to the loop's own step.
				if(opcode<=10) PC++;

			} //	Schleifenende
			return;
		}


		/// <summary>
		/// Returns null when nothing is queued or the receive throws. Otherwise it parses exactly
		/// the bytes reported as available.
		/// </summary>
		public FramePacket ReceivePacket()
		{

			if(mySocket.Available==0) return null;
			EndPoint sender = new IPEndPoint(server_ip,1979);
			byte[] buff=new Byte[mySocket.Available];
			try
			{
				// ReceiveFrom overwrites sender with the real source endpoint; that value is not
				// used afterwards.
				mySocket.ReceiveFrom(buff,ref sender); 
			}
			catch(Exception ex)
			{
				Console.WriteLine("Exception in ReceivePacket():"+ex.Message);	
				return null;
			}

			return FramePacket.FromByteArray(buff);
		}

		/// <summary>
		/// Sends one serialized key packet per call to the server at port 1979.
		/// </summary>
		private void SendPacket(KeysPacket packet)
		{

			byte[] data = packet.ToByteArray();
			mySocket.SendTo(data, data.Length, SocketFlags.None, new IPEndPoint(server_ip, 1979));
		}
	} // Ende Player-Class


}

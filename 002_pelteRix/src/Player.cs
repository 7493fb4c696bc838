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

		public Player(Socket sock, IPAddress server)
		{
			this.mySocket = sock;
			server_ip=server;
			
		}

		public void Run()
		{
			FramePacket packet = new FramePacket();

			KeysPacket my_packet = new KeysPacket();
			KeysPacket my_real_packet = new KeysPacket();

			GameStatus ACTUAL_GAMESTATUS = new GameStatus();
			CDrehung HitDrehung = new CDrehung(1, 1);
			CAsteroid al_asteroid = null;
			CAsteroidTarget al_target;
			ArrayList al = new ArrayList(128);
			Hashtable all = new Hashtable();
			CSaucer  aSaucer ;

			CPunkt punkt_geradeaus = new CPunkt(524, 524);
			CPunkt Peilpunkt;
			
			Hashtable AsterHits = new Hashtable();
			int i ;
			int frames = 0;
			int deltadrehung;
			int frame_number=0;
			int drehung, min, hit, zaehler;
			int HitAsteroid = 0;
			int bin_root, old_bin_root=0;
			int zielen=0;
			int anz_al=0;
			int anz_shots=0;
			bool shoot = false;
			bool core = false;
			char last_framenumber=(char)0;
			bool hyperspaz = false;
			bool neues_Ziel = false;
			bool saucer_treffer = false;
			System.Random rand = new Random();

			int samp =rand.Next(0,359);
			int gegendrehung;
			CDrehung CDrehung_ship =  CDrehung.getDrehung(samp) ;
									

            while (true)
            {
                Thread.Sleep(1);
                zielen++;
				my_packet.ping++;

				if(my_packet.ping>255) my_packet.ping=(char)0; //	Wrap Around

				SendPacket(my_packet);

                packet = ReceivePacket();
				
                if (packet == null) continue;

				frames++;

				char frnummer = packet.frameno;

				if(frnummer != ++last_framenumber || my_packet.ping-packet.ping>2) 
				{
					last_framenumber=packet.frameno;
				}


				frame_number = packet.frameno;

				InterpretScreen(packet, ACTUAL_GAMESTATUS);

				my_packet.clear();	
														
				for(i=0; i<ACTUAL_GAMESTATUS.nasteroids; i++)
				{
					CTargets.setAsteroid(ACTUAL_GAMESTATUS.asteroids[i].x,ACTUAL_GAMESTATUS.asteroids[i].y,frame_number,
						ACTUAL_GAMESTATUS.asteroids[i].sf,ACTUAL_GAMESTATUS.asteroids[i].type,i);
				}		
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
					anz_al = anz_shots = 0;
					saucer_treffer =false;
					foreach( CShot cs in CTargets.Shots)
					{
						switch(cs.type)
						{

							case ShotType.SAUCER:
								anz_al++;
								hit = cs.HitShip;
								if(hit>=0)
								{
									if(hit<10)
									{
										double size = cs.Position.Entfernung_XY(CTargets.Ship.Position);
										double size1 = cs.Berechneposition(1).Entfernung_XY(CTargets.Ship.Berechneposition(1));
										double size2 = cs.Berechneposition(2).Entfernung_XY(CTargets.Ship.Berechneposition(2));

										if(size<35 || size1<25 ||  size2<20)
										{
											TargetData.ConsoleWriteLine("{5} [{3}] Hit:{4} Aktuell:{0:#.0} Next:{1:#.0} OverNext:{2:#.0} HYPERSPAZI!! ",
												size,size1,size2,cs.Serialnummer,hit,frames);
											saucer_treffer = true;
										}
										else
										{
											TargetData.ConsoleWriteLine("{5} [{3}] Hit:{4} Aktuell:{0:#.0} Next:{1:#.0} OverNext:{2:#.0}",
												size,size1,size2,cs.Serialnummer,hit,frames);
										}
									}
								}
								break;
							case ShotType.SHIP:
								anz_shots++;
								break;
						}
						if(saucer_treffer)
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

					min=8191; 
					zaehler=-1;
					neues_Ziel = false;
					int closest=0;

					
				
					al.Clear();
					foreach(int snr in CTargets.getCollisionObjects()) al.Add(CTargets.AsteroidsHash[snr]);

					zaehler = CTargets.getCollisionObject(-1);


					//// Suche nach Aufteilung des letzt beschossenen Asteroiden

					if(HitAsteroid >0)
					{
						core=false;
						if(old_bin_root!=HitAsteroid)
						{
							TargetData.ConsoleWriteLine("PSNR:{0}",HitAsteroid);
							old_bin_root=HitAsteroid;
						}
 						if(neues_Ziel)
						{
							al_asteroid = CTargets.AsteroidsHash[zaehler] as CAsteroid;
							if(al_asteroid.Parentnummer!=HitAsteroid && al_asteroid.HitShip>40)
							{
								foreach (CAsteroid tmph	in CTargets.Asteroids)
								{
									if(!core )
									{
										core = tmph.Parentnummer==HitAsteroid;
										if(core)
										{
											zaehler = tmph.Serialnummer;
											min = tmph.HitShip;
										}
									}
									else
									{
										if(tmph.Parentnummer==HitAsteroid)
										{
											if(tmph.HitShip<min)
											{
												zaehler = tmph.Serialnummer;
												min = tmph.HitShip;
											}
										}
									}
								}
							}
							else
							{
								if(al_asteroid.groesse!=AsteroidGroesse.KLEIN)
									HitAsteroid=al_asteroid.Parentnummer;
								else 
									HitAsteroid=0;
							}
						}
						else
						{
							min=1000;
							foreach (CAsteroid tmph	in al)
							{
								if(!core )
								{
									core = tmph.Parentnummer==HitAsteroid;
									if(core)
									{
										al_target = tmph.targetAsteroid;
										bin_root = al_target.abs_delta_drehung;
										min = bin_root;
										zaehler = tmph.Serialnummer;
									}
									else
									{
										al_target = tmph.targetAsteroid;
										bin_root = al_target.abs_delta_drehung;
										if(bin_root<min)
										{
											min = bin_root;
											zaehler = tmph.Serialnummer;
										}
									}
								}
							}
						}
						//
						//	tmph existiert nicht mehr	- > Vorgänger löschen
						if(!core) HitAsteroid=0;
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
							zaehler=-999;
						}
					}
						
					if(zaehler>0)
					{
						al_asteroid = CTargets.AsteroidsHash[zaehler] as CAsteroid; 
						if(al.Count==1 && al_asteroid.HitShip>40) zaehler=-1;
					}


					//	was anderes suchen:);
					//
					//	Asteroid2 der mit dem kürzesten Weg
					//
					if(zaehler==-1)
					{
						min=1000;

                        foreach (CAsteroid tmph in CTargets.Asteroids) 
						{
							if(CTargets.Asteroids.Count>4)
							{
								if(AsterHits.ContainsKey(tmph.Serialnummer))
								{
									continue;						
								}
								i=0;
								foreach(CShot cs in CTargets.Shots)
								{
									if(cs.type==ShotType.SHIP && cs.Target_Serialnummer==tmph.Serialnummer) i++;	
								}
								if(i==2 && tmph.groesse==AsteroidGroesse.KLEIN)
								{
									continue;
								}
								if(i==3 && tmph.groesse==AsteroidGroesse.MITTEL)
								{
									continue;
								}
							}
							if(tmph.HitDrehung!=null)
							{
								al_target = tmph.targetAsteroid;
								if(al_target.P1!=null)
								{
									bin_root = al_target.abs_delta_drehung;
									closest=(int)al_target.P1.Entfernung(CTargets.Ship.Position);
									bin_root+=(int)(Math.Sqrt(closest)/tmph.Radius);
                                    if (bin_root < min)
                                    {
                                        min = bin_root;
                                        zaehler = tmph.Serialnummer;
                                    }
                                }
                                else
								{
								}
							}
							else
							{
								if(tmph.Aktuelleposition!=null)
								{
									al_target = tmph.targetAsteroid;
								}
				   				TargetData.ConsoleWriteLine(" [{0}]al_asteroid.HitDrehung != null",tmph.Serialnummer);
							}
						}
						//
						//	besten Asteroid eliminieren
						//	Kürzeste Entfernung zu einem der Asteroiden
						if(zaehler==-1)
						{
							min=100;
							closest=8191;
							foreach (CAsteroid tmph in CTargets.Asteroids)
							{
								if(CTargets.Asteroids.Count>4)
								{
									if(AsterHits.ContainsKey( tmph.Serialnummer))
									{
										continue;						
									}
									i=0;
									foreach(CShot cs in CTargets.Shots)
									{
										if(cs.type==ShotType.SHIP && cs.Target_Serialnummer==tmph.Serialnummer) i++;	
									}
									if(i==1 && tmph.groesse==AsteroidGroesse.KLEIN)
									{
										continue;
									}
									if(i==2 && tmph.groesse==AsteroidGroesse.MITTEL)
									{
										continue;
									}
								}
								HitDrehung = CTargets.Ship.Drehung;
								Peilpunkt = HitDrehung.Peilpunkt.geringsteEntfernung(HitDrehung.Drehlinie.Kreisschnittpunkt(CTargets.Ship.Shipgebiet));
								if(Peilpunkt == null)
									deltadrehung = (int)CTargets.Ship.Position.Entfernung_XY(tmph.Position);
								else
									deltadrehung = (int)Peilpunkt.Entfernung_XY(tmph.Position);
								deltadrehung -=(int)tmph.groesse*4; 
								if(deltadrehung<closest)
								{
									closest=deltadrehung;
									zaehler=tmph.Serialnummer;
								}
							}
						}
					}
					
					else HitAsteroid=0;

					drehung=1;
					if(zaehler>0)
					{
						al_asteroid =CTargets.AsteroidsHash[zaehler] as CAsteroid; 
						CDrehung_ship = al_asteroid.HitDrehung;
						if(CDrehung_ship==null)
							CDrehung_ship = CDrehung.getDrehung((int)CDrehung.berechneWinkel(CTargets.Ship.Aktuelleposition,al_asteroid.Aktuelleposition));
					}
					else if(zaehler==-999)
					{
						aSaucer = CTargets.Saucer;
						CDrehung_ship = aSaucer.HitDrehung;
						if(CDrehung_ship==null)
						{
							CDrehung_ship =CDrehung.getDrehung((int)CDrehung.berechneWinkel(CTargets.Ship.Aktuelleposition,aSaucer.Aktuelleposition));
						}
					}
					gegendrehung = CDrehung_ship - CTargets.Ship.Drehung;
				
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
				
					if((frames%2)==0 && anz_shots<4 && zaehler!=-1)
					{
						CTargets.hitSerialnummer= zaehler;	
						my_packet.fire(shoot);
						if(frames>999999) frames-=999999;
					}
					if(zaehler>0 && al_asteroid!=null && al_asteroid.groesse==AsteroidGroesse.GROSS && shoot)
					{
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
							hyperspaz = saucer_treffer; 
							if(!hyperspaz)
							{
								for(i=0; i<CTargets.Asteroids.Count && !hyperspaz; i++)
								{
									al_asteroid  = CTargets.Asteroids[i] as CAsteroid;
									int x1=(int)al_asteroid.Berechneposition(1).Entfernung_XY(CTargets.Ship.Berechneposition(1));
					
									switch(al_asteroid.groesse)
									{
										case AsteroidGroesse.GROSS:
											if(x1<=50)
												hyperspaz=true;
											break;
										case AsteroidGroesse.MITTEL:
											if(x1<=30)
												hyperspaz=true;
											break;
										case AsteroidGroesse.KLEIN:
											if(x1<=25)
												hyperspaz=true;
											break;
									}
					
									if(hyperspaz)
									{
										TargetData.ConsoleWriteLine("Hyperspace: {0} {1}",x1,al_asteroid.groesse);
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

		void InterpretScreen(FramePacket packet, GameStatus game)
		{
			ushort[] regs = packet.vectorram2;

			int x,y,i;
			int dx=0, dy=0;
			int type_race=0;
			int shipdy=0,shipdx=0,shipsv=0;
			int ship_data = 0;
			int frame_number = packet.frameno;

			game.clear();


			if(packet.vectorram[1] != 224 && packet.vectorram[1] != 226) return;
			for(int PC = 1; PC < 513; PC++)
			{
				int dat = regs[PC];
				int data = dat >> 12;
				switch(data)
				{
//XY
					case 10:
						dy = regs[PC]&1023;
						dx = regs[PC + 1]&1023;
						type_race = regs[PC + 1] >> 12;
						break;
//STOP
					case 11:
						return;

					case 12:
						int st = (regs[PC]&0xFFF);
						switch (st)
						{
							case 0x8F3:
								//
								//	Groesster Asteroid
								//
								game.asteroids[game.nasteroids].set(dx, dy,1,type_race,frame_number,game.nasteroids);
								game.nasteroids++;
								break;
							case 0x8FF:
								//
								//	Mittlerer Asteroid
								//
								game.asteroids[game.nasteroids].set(dx, dy,2,type_race,frame_number,game.nasteroids);
								game.nasteroids++;
								break;
							case 0x90D:
								//
								//	Kleiner Asteroid
								//
								game.asteroids[game.nasteroids].set(dx, dy,3,type_race,frame_number,game.nasteroids);
								game.nasteroids++;
								break;
							case 0x91A:
								game.asteroids[game.nasteroids].set(dx, dy,4,type_race,frame_number,game.nasteroids);
								game.nasteroids++;
								break;

							case 0x929:
								//
								//	Neues Raumschiff
								//
								game.saucer_present=true;
								game.saucer_x=dx;						
								game.saucer_y=dy;						
								game.saucer_size=type_race;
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
						int sy = regs[PC]&1023         ;if((regs[PC]&1024)!=0) sy = -sy;
						int sx = regs[PC+1]&1023 ;if((regs[PC+1]&1024)!=0) sx = -sx;
						int data3 = data;
						int data2 =(regs[PC+1])>>12        ;       /* Intensity */

						if (sx==0 && sy==0 && data2 == 15)
						{
							game.shots[game.nshots].set(dx,dy,frame_number);
							game.nshots++;
						}

						if(data == 6 && data2 ==12  && sx !=0 && sy != 0)
						{
							switch(ship_data)
							{
								case 0:
									shipsv = sx;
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
									game.ship_x = dx;
									game.ship_y = dy;
									game.ship_dx = shipsv - sx;
									game.ship_dy = shipdy - sy;
								
									ship_data++;

									break;
							}
						}
						else
						{
							if(ship_data==1) ship_data = 0;
						}
						break;
				}



				if(data<=10) PC++;

			} //	Schleifenende
			return;
		}


		public FramePacket ReceivePacket()
		{

			if(mySocket.Available==0) return null;
			int bytes=0;
			EndPoint sender = new IPEndPoint(server_ip,1979);
			byte[] buff=new Byte[mySocket.Available];
			try
			{
				bytes = mySocket.ReceiveFrom(buff,ref sender); 
			}
			catch(Exception ex)
			{
				Console.WriteLine("Exception in ReceivePacket():"+ex.Message);	
				return null;
			}

			return FramePacket.FromByteArray(buff);
		}

		private void SendPacket(KeysPacket packet)
		{

			byte[] data = packet.ToByteArray();
			int ret=mySocket.SendTo(data, data.Length, SocketFlags.None, new IPEndPoint(server_ip, 1979));
		}
	} // Ende Player-Class


}

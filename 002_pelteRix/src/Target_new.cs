using System.Collections;

namespace pelteRix{
  /// <summary>
  /// Follows one object from frame to frame and, on each move, rebuilds Hitlist with the ship
  /// rotations whose shot can meet the object's path in time.
  /// </summary>
  public class Target_new{
    private const int ASTEROID_DELTA_HIT_FRAME=100;

    public FLUGOBJECT cls_flugobject;
    public int radius;
    public int start_frame;
    public int now_frame;
    public int last_frame;
    
    private Flugbahn cls_Flugbahn=null;
    public ArrayList Hitlist=new ArrayList(64);
    public bool CollisionCourse=false;
    
    /// <summary>
    /// Positions are absolute, like those MoveTarget passes on; a ship's zero coordinates are
    /// replaced by 1.
    /// </summary>
    public Target_new(int start_x, int start_y, int frameNumber, FLUGOBJECT flugobject, int object_radius){
      cls_flugobject=flugobject;
      radius=object_radius;
      if (cls_flugobject==FLUGOBJECT.Ship){
        if (start_x==0) start_x=1;
        if (start_y==0) start_y=1;
              
      }
      cls_Flugbahn=new Flugbahn(start_x, start_y, frameNumber, flugobject);
    }

    /// <summary>
    /// The first call only records the frame. From the second call on, Flugbahn is no longer null,
    /// but Geschwindigkeit stays 0 until the third call, so setHitDrehung returns early until then.
    /// </summary>
    public void MoveTarget(int new_x, int new_y, int frameNumber){
      if (new_x==0) new_x=1;
      if (new_y==0) new_y=1;
      cls_Flugbahn.Flugposition(new_x, new_y, frameNumber);
      if (this.Flugbahn!=null){
        if (cls_flugobject==FLUGOBJECT.Saucer){
          setHitDrehung();
        }
        else if (cls_flugobject==FLUGOBJECT.Asteroid){
          setHitDrehung();
        }
      }
    }

    /// <summary>
    /// Foot of the perpendicular from referencePoint onto G0, using slope -1/m through the point.
    /// Example: G0 y=x and point (2,0) give Mlot=-1, B1=2, x=(-2)/(-2)=1, foot (1,1). A route
    /// along an axis (m 0, or NaN when vertical) keeps the point's other coordinate.
    /// </summary>
    private Punkt_new getClossedPoint(Gerade_new G0, Punkt referencePoint){
      Punkt_new schnittpunkt=new Punkt_new(0, 0);
      double new_Punkt_x, new_Punkt_y;
      if (G0.m==0) return new Punkt_new(referencePoint.x_dbl, G0.b);
      if (double.IsNaN(G0.m)) return new Punkt_new(G0.x(0), referencePoint.y_dbl);
      double Mlot=-(1.0/G0.m);
      double B1=referencePoint.y_dbl-Mlot*referencePoint.x_dbl;
      double deltaB=G0.b-B1;
      double deltaM=Mlot-G0.m;
      if (deltaB==0){
        schnittpunkt.Set(referencePoint.x_int+1, referencePoint.y_int+1);
      } 
      new_Punkt_x=deltaB/deltaM;
      new_Punkt_y=G0.y(new_Punkt_x);

      schnittpunkt=new Punkt_new(new_Punkt_x, new_Punkt_y);
      
      return schnittpunkt;
    }

    /// <summary>
    /// Same foot point, taken from the origin. A line with b==0 passes through the origin, so the
    /// foot is (0,0). Example: y=x+2 gives x=2/(-2)=-1, foot (-1,1).
    /// </summary>
    private Punkt_new getClossedPoint(Gerade_new G0){
      Punkt_new schnittpunkt;
      if (G0.b==0){
        schnittpunkt=new Punkt_new(0, 0);
      }else{
        double new_Punkt_x, new_Punkt_y;
        double Mlot=-(1.0/G0.m);

        new_Punkt_x=G0.b/(Mlot-G0.m);
        new_Punkt_y=G0.y(new_Punkt_x);
        schnittpunkt=new Punkt_new(new_Punkt_x, new_Punkt_y);
      }
      
      return schnittpunkt;
    }
        
    /// <summary>
    /// Tries rotations 1..64. Every asteroid candidate goes into Hitlist, but a saucer yields at
    /// most one chosen entry. Zero shot or target speed returns first, because both are divisors
    /// below.
    /// </summary>
    private void setHitDrehung(){
      if (TargetData.shotSpeed==0 || this.Flugbahn.Geschwindigkeit==0) {
        //Schuss zu langsam --> Drehen aus
        return;
      }

      #region "Zugriffsvariablen"
      //Allgemein
      Gerade_new G1;
      Punkt_new schnittpunkt2;
      int feuer_frei_frames=0;
      int min_Dauer;
      bool do_Analyse=false;
      bool feuer_frei=false;
      
      //Asteroid
      Drehung_Target hit_Drehung=new Drehung_Target();
      #endregion
      
      Gerade_new flugbahn=cls_Flugbahn.Flugroute;
      Punkt_new drehmittelpunkt, p1L, p1R, p2L, p2R, lotfusspunkt;
      Punkt shipPos=TargetData.shipPosition;
      lotfusspunkt=getClossedPoint(flugbahn, shipPos);
      Drehungen drehung;
      double D1, D2, D3, D4, P1_Pos_Flugpos, DeltaP1P4, DeltaP1P5, P1_Schusszeit, P4_Schusszeit, P5_Schusszeit;
      double P1_Flugzeit, P4_Flugzeit, P5_Flugzeit;
      int P1_Zielzeit, P4_Zielzeit, P5_Zielzeit;
      // Starting value that any real waiting time must be below for the first saucer candidate to
      // be taken.
      int min_Wartezeit=2097151;
      CollisionCourse=(lotfusspunkt.Distance(shipPos)<(TargetData.ship_radius+radius));
      // Hitlist holds only the result of the latest position.
      Hitlist.Clear();
      
      for (int i=1; i<65; i++){
        #region "Dectect-Area"
        if (!TargetData.DrehungHash.ContainsKey(i)){
          TargetData.ConsoleWriteLine("Drehung nicht gefunden: {0}", i);
          continue;
        }
        #endregion
        
        #region Drehung G1, G2, Wartezeit
        //Geraden G1 und Folgegerade G2 der Drehungen sollten ermittelt werden
        drehung=(Drehungen)TargetData.DrehungHash[i];
        
        G1=drehung.G1;

        // Point where the target path meets the rotation's line G1. It is null when the lines have
        // equal slope.
        drehmittelpunkt=flugbahn.schneidet_Gerade(G1);
        if (drehmittelpunkt==null)continue;
        
        //Wenn wir die Senkrechten nicht schneiden, dann kann ausgeschlossen werden
        if ((drehmittelpunkt.x_dbl/drehung.G1.dx)<0) continue;

        //Wenn wir die Senkrechten nicht schneiden, dann kann ausgeschlossen werden
        double flug_dx=drehmittelpunkt.delta_x(cls_Flugbahn.Aktuelleposition);
        // Keeps the point only when flug_dx and the path's dx agree in sign. A dx of 0 goes with
        // flug_dx<=0.
        if (flug_dx>0 && flugbahn.dx<=0 || flug_dx<=0 && flugbahn.dx>0){
          continue;
        }
        
        schnittpunkt2=flugbahn.schneidet_Gerade(drehung.G2);
        if (schnittpunkt2==null){
          continue;
        }
        #endregion

        #region Return-Point-Distance P1, P4, P5
        D1=drehmittelpunkt.Distance(shipPos);
        D2=schnittpunkt2.Distance(shipPos);

        //Zeit-Berechung P1, P4, P5        
        P1_Pos_Flugpos=drehmittelpunkt.Distance(cls_Flugbahn.Aktuelleposition);
        
        // Offsets the meeting point by the target radius, scaled along its own vector. Example:
        // radius 20 and D2 200 give faktor 0.1, so point (100,50) gives p1L (90,45) and p1R
        // (110,55).
        double faktor=radius/D2;
        double ddx=drehmittelpunkt.x_dbl*faktor;
        double ddy=drehmittelpunkt.y_dbl*faktor;
        p1L=new Punkt_new(drehmittelpunkt.x_dbl-ddx, drehmittelpunkt.y_dbl-ddy);
        p1R=new Punkt_new(drehmittelpunkt.x_dbl+ddx, drehmittelpunkt.y_dbl+ddy);
        
        D3=p1L.Distance(shipPos);
        D4=p1R.Distance(shipPos);
        
        // p2L and p2R use the offset between the meeting point and schnittpunkt2. Their distances
        // from the current position set the P4 and P5 flight times.
        ddx=drehmittelpunkt.delta_x(schnittpunkt2)*faktor;
        ddy=drehmittelpunkt.delta_y(schnittpunkt2)*faktor;
        

        p2L=new Punkt_new(drehmittelpunkt.x_dbl-ddx, drehmittelpunkt.y_dbl-ddy);
        p2R=new Punkt_new(drehmittelpunkt.x_dbl+ddx, drehmittelpunkt.y_dbl+ddy);
        
        DeltaP1P4=p2L.Distance(cls_Flugbahn.Aktuelleposition);
        DeltaP1P5=p2R.Distance(cls_Flugbahn.Aktuelleposition);
        #endregion
        
        #region Zeitberechungen P1, P4, P5
        P1_Flugzeit=P1_Pos_Flugpos/cls_Flugbahn.Geschwindigkeit;
        P4_Flugzeit=DeltaP1P4/cls_Flugbahn.Geschwindigkeit;
        P5_Flugzeit=DeltaP1P5/cls_Flugbahn.Geschwindigkeit;

        // Shot travel is counted 20 units short. Example: D1 220 with shotSpeed 8 gives
        // P1_Schusszeit 25 frames.
        D1-=20;
        D3-=20;
        D4-=20;
        P1_Schusszeit=D1/TargetData.shotSpeed;
        P4_Schusszeit=D3/TargetData.shotSpeed;
        P5_Schusszeit=D4/TargetData.shotSpeed;
        // Target time minus shot time, truncated toward zero. A positive value is the number of
        // frames to wait. Example: P4_Flugzeit 40 minus P4_Schusszeit 25 gives 15.
        P1_Zielzeit=(int)(P1_Flugzeit-P1_Schusszeit);
        P4_Zielzeit=(int)(P4_Flugzeit-P4_Schusszeit);
        P5_Zielzeit=(int)(P5_Flugzeit-P5_Schusszeit);


        // At least one of P4 and P5 must still lie ahead.
        if (!(P4_Zielzeit>0 || P5_Zielzeit>0))continue;
        
        min_Dauer=(P4_Zielzeit<P5_Zielzeit)?P4_Zielzeit:P5_Zielzeit;
        // One negative side means the window is already open. feuer_frei_frames is the gap between
        // the two sides.
        feuer_frei=(P4_Zielzeit<0 || P5_Zielzeit<0);
        feuer_frei_frames=(P4_Zielzeit>P5_Zielzeit)?P4_Zielzeit-P5_Zielzeit:P5_Zielzeit-P4_Zielzeit;
        #endregion


        switch (cls_flugobject){
          #region "cls_flugobject == Asteroid"
          case FLUGOBJECT.Asteroid:{
            // Meeting points 400 or more from the ship, after the 20 is taken off, are ignored.
            if (D1>=400) continue;

            Drehung_Target tmp_Drehung=new Drehung_Target();

            tmp_Drehung.Feuer_frei=feuer_frei;
            tmp_Drehung.Wartezeit=min_Dauer;
            tmp_Drehung.Drehung_Nummer=i;
            tmp_Drehung.P1_hit_P1=P1_Zielzeit;
            tmp_Drehung.P4_hit_P6=P4_Zielzeit;
            tmp_Drehung.P5_hit_P7=P5_Zielzeit;
            tmp_Drehung.Zieldauer=feuer_frei_frames;
            tmp_Drehung.Winkel=drehung.Winkel;
            tmp_Drehung.Distance=D1;
            Hitlist.Add(tmp_Drehung);
            break;
          }
          #endregion


          #region cls_flugobject == Saucer
          case FLUGOBJECT.Saucer:{
            // Lower waits replace the stored saucer choice. A stored fire-now choice is kept over
            // one that isn't fire-now, or when its Zieldauer exceeds the new feuer_frei_frames.
            if (min_Dauer<min_Wartezeit){
              if (hit_Drehung.Feuer_frei && !feuer_frei){
                //Feuer frei hat Priorität
              }else if (hit_Drehung.Feuer_frei && feuer_frei && hit_Drehung.Zieldauer>feuer_frei_frames){
                //Feuer-frei-Frame < alt
              }else{
                min_Wartezeit=min_Dauer;
                hit_Drehung.Feuer_frei=((P4_Zielzeit<0 || P5_Zielzeit<0));
                hit_Drehung.Drehung_Nummer=i;
                hit_Drehung.P1_hit_P1=P1_Zielzeit;
                hit_Drehung.P4_hit_P6=P4_Zielzeit;
                hit_Drehung.P5_hit_P7=P5_Zielzeit;
                hit_Drehung.Zieldauer=feuer_frei_frames;
                hit_Drehung.Winkel=drehung.Winkel;
                do_Analyse=true;
              }
            }
            break;
          }
          #endregion
        }
      }
      if (do_Analyse && cls_flugobject==FLUGOBJECT.Saucer){
        Hitlist.Add(hit_Drehung);
      }
    }
    
    /// <summary>
    /// Returns null until Flugbahn_bekannt, so callers must check.
    /// </summary>
    public Flugbahn Flugbahn{
      get{
        if (cls_Flugbahn.Flugbahn_bekannt) return cls_Flugbahn;
        return null;
      }
    }

    public double Speed{
      get{
        return cls_Flugbahn.Geschwindigkeit;
      }
    }
  }
}

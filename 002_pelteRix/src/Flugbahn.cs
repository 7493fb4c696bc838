/*
 * Builds a flight path from successive positions of an asteroid, saucer or ship. The first
 * Flugposition call only records the frame. Each later call stores the point, and then set_speed
 * checks for a position jump, builds or updates the route line from start to now, and updates
 * flight time, distance, speed and angle. Asteroids keep their start point, moved only on jumps,
 * and sum the wrapped frame gaps, so their speed averages over the whole path. Saucers and ships
 * move the start frame up on every call, so their time spans only the last two steps.
 */
using System;

namespace pelteRix{
  public class Flugbahn{
    private Punkt_new cls_start;
    private Punkt_new cls_now;
    private Punkt_new cls_last;
    private Punkt_new cls_tmp;
    private FLUGOBJECT cls_flugobject;
    public bool Sprung_erkannt=false;
    private double cls_geschwindigkeit;
    private double cls_flugwinkel;
    private double cls_flugwinkel_alt=Double.NaN;
    private double cls_Winkel_Delta;
    private double cls_flugdistanz;
    private int cls_flugzeit;
    private int cls_startFrame;
    private int cls_lastFrame;
    private int cls_nowFrame;
    private bool cls_flugbahn_bekannt;
    private bool cls_flugbahn_initialisiert;
    private Gerade_new cls_Flugroute=null;

    public Flugbahn(int x, int y, int start_frame, FLUGOBJECT flugobject){
      cls_flugobject=flugobject;
      cls_start=new Punkt_new(x, y);
      cls_now=new Punkt_new(x, y);
      cls_last=new Punkt_new(x, y);
      cls_tmp=new Punkt_new(x, y);
      cls_flugbahn_initialisiert=cls_flugbahn_bekannt=false;
      cls_flugzeit=0;
      cls_nowFrame=cls_lastFrame=cls_startFrame=start_frame;
    }

    /// <summary>
    /// Speed stays 0 until the third call. The first call only initialises, and the second builds
    /// the route and sets Flugbahn_bekannt.
    /// </summary>
    public void Flugposition(int x, int y, int actual_Frame){
      if (cls_flugbahn_initialisiert){
        switch (cls_flugobject){
          case FLUGOBJECT.Asteroid:
            cls_lastFrame=cls_nowFrame;
            cls_nowFrame=actual_Frame;
            cls_now.Set(x, y, ref cls_tmp);
            break;
          case FLUGOBJECT.Saucer:
            cls_startFrame=cls_lastFrame;
            cls_lastFrame=cls_nowFrame;
            cls_nowFrame=actual_Frame;
            cls_last.CopyToPoint(cls_start);
            cls_now.Set(x, y, ref cls_tmp);
            break;
          case FLUGOBJECT.Ship:
            cls_startFrame=cls_lastFrame;
            cls_lastFrame=cls_nowFrame;
            cls_nowFrame=actual_Frame;
            cls_last.CopyToPoint(cls_start);
            cls_now.Set(x, y, ref cls_tmp);
            break;
        }
        set_speed();
        cls_flugbahn_bekannt=true;
      }else{
        cls_nowFrame=actual_Frame;
        cls_flugbahn_initialisiert=true;
      }
    }

    private bool Positionssprung(){
      // More than 100 units between cls_now and cls_tmp counts as a jump. Last and start are then
      // moved by the same offset, so distances taken from them follow on from the new position.
      bool sprungErkannt=cls_now.Distance(cls_tmp)>100;
      
      
      if (sprungErkannt){
        int delta_now_pos_x=cls_now.x-cls_tmp.x;
        int delta_now_pos_y=cls_now.y-cls_tmp.y;
        cls_last.Move(delta_now_pos_x, delta_now_pos_y);
        cls_start.Move(delta_now_pos_x, delta_now_pos_y);
        cls_last.CopyToPoint(cls_tmp);
      }else{
        cls_tmp.CopyToPoint(cls_last);
      }

      return sprungErkannt;
    }
    
    private void set_speed(){
      Sprung_erkannt=Positionssprung();

      if (!cls_flugbahn_bekannt){
        cls_Flugroute=new Gerade_new(cls_start, cls_now);
        // Example: last frame 250 and now 2 give (2-250+256)%256 = 8.
        cls_flugzeit=(cls_nowFrame-cls_lastFrame+256)%256;
      }else{
        cls_Flugroute.Set(cls_start, cls_now);
        switch (cls_flugobject){
          case FLUGOBJECT.Asteroid:{
            int flugzeit=cls_nowFrame-cls_lastFrame;
            if (flugzeit<0) flugzeit+=256;
            cls_flugzeit+=flugzeit;
            break;
          }
          case FLUGOBJECT.Saucer:
            cls_flugzeit=cls_nowFrame-cls_startFrame;
            if (cls_flugzeit<0) cls_flugzeit+=256;
            break;
          case FLUGOBJECT.Ship:
            cls_flugzeit=cls_nowFrame-cls_startFrame;
            if (cls_flugzeit<0) cls_flugzeit+=256;
            break;
        }
        // When cls_flugzeit is 0, this double division gives infinity, or NaN when both points
        // match.
        cls_geschwindigkeit=(cls_start.Distance(cls_now)/cls_flugzeit);
        // This is measured after Positionssprung, which may have moved cls_last.
        cls_flugdistanz+=cls_now.Distance(cls_last);
        cls_flugwinkel=TargetData.Winkel(cls_start, cls_now);
        // NaN marks that no earlier angle exists, so the first delta is skipped. The delta is
        // taken the short way round.
        if (!Double.IsNaN(cls_flugwinkel_alt)){
          cls_Winkel_Delta=Math.Abs(cls_flugwinkel_alt-cls_flugwinkel);
          if (cls_Winkel_Delta>180) cls_Winkel_Delta=360-cls_Winkel_Delta;
        }
        cls_flugwinkel_alt=cls_flugwinkel;
      }
    }
    

    public FLUGOBJECT Flugobject{
      get{
        return cls_flugobject;
      }
    }

    public bool Flugbahn_bekannt{
      get{
        return cls_flugbahn_bekannt;
      }
    }

    public double Geschwindigkeit{
      get{
        return cls_geschwindigkeit;
      }
    }

    public double Flugdistanz{
      get{
        return cls_flugdistanz;
      }
    }

    public double Flugwinkel{
      get{
        return cls_flugwinkel;
      }
    }

    public Gerade_new Flugroute{
      get{
        return cls_Flugroute;
      }
    }
    
    public Punkt_new Startposition{
      get{
        return cls_start;
      }
    }
    
    public Punkt_new Aktuelleposition{
      get{
        return cls_now;
      }
    }
  }
}

/*
 * Tracks one asteroid over successive frames. set resets all tracking state, picks a radius from
 * the size code and creates a Target_new. Each setParameter then moves that target and adds it to
 * TargetData.NewTargetObjects. It also sums the displacement, correcting jumps by 1024 and 768,
 * counts wrapped frames, and derives slope, intercept, direction and speeds. setTarget copies
 * these values into a Target for TargetData.setTargetData once the direction is known. set must
 * come first, because until then target is null and setParameter returns at once.
 */
using System;

namespace pelteRix{
  public class Asteroid{
    private const int RADIUS_ASTEROID_GROSS=40;
    private const int RADIUS_ASTEROID_MITTEL=20;
    private const int RADIUS_ASTEROID_KLEIN=8;

    public int internalCounter=1;
    public int asteroidNumber;    
    public int Radius=0;
    public int shots_done=0;
    public double closedDistance=0;
    public double calculated_y=0;

    public Target_new target;
    
    public DIRECTION asteroid_Direction=DIRECTION.UNKNOWN;
    
    public Punkt start_Position;
    public Punkt now_Position; 
    public int x;
    public int y;
    public int type;
    public int sf;
    public int fn;
    public int fn1;
    public int fn2;
    public int dfn;
    private int x1;
    private int x2;
    private int y1;
    private int y2;
    private int ship_dx;
    private int ship_dy;
    private int collisionFrames;
    
    public double dx;
    public double dy;
    public double m;
    public double b;
    private double a_d;
    private double b_d;
    private double c_d;
    private double p;
    private double q;
    private double h;
    
    public int asteroid_speed_messure_counter;
    public double asteroid_speed;
    public double asteroid_speed2;
    public double ship_distance;
    public double last_ship_distance;
    public double asteroid_kumulate_speed_save;
    public double asteroid_kumulate_speed;
    
    public void set(int x, int y, int type, int sf, int frameNumber, int asteroidNo){
      this.x=this.x1=x;
      this.y=this.y1=y;
      start_Position=new Punkt(x, y);
      now_Position=new Punkt(x, y);
      asteroidNumber=asteroidNo;
      this.internalCounter=1;
      this.type=type;
      this.sf=sf;
      cls_directionDetected=false;
      cls_collisionCourse=false;
      cls_movingCloser=false;
      dx=0; dy=0;
      asteroid_kumulate_speed=asteroid_kumulate_speed_save=0;
      asteroid_speed=asteroid_speed2=0;
      asteroid_speed_messure_counter=collisionFrames=0;
      last_ship_distance=ship_distance=0;
      fn=fn1=frameNumber; dfn=fn2=0;
      
      // Codes other than 0, 15 and 14 leave Radius at its earlier value, which starts at 0.
      switch (sf){
        case 0: Radius=RADIUS_ASTEROID_GROSS; break;
        case 15: Radius=RADIUS_ASTEROID_MITTEL; break;
        case 14: Radius=RADIUS_ASTEROID_KLEIN; break;
      } 
      
      
      target=new Target_new(x, y, frameNumber, FLUGOBJECT.Asteroid, Radius);
      target.radius=Radius;
    }
    
    
    public void setParameter(int new_x, int new_y, char frameNumber){
      if (target==null)return;
      
      target.MoveTarget(new_x, new_y, frameNumber);
      TargetData.NewTargetObjects.Add(TargetData.NewTargetObjects.Keys.Count, target);

      bool startPointChange=false;
      
      // dx and dy are totals since set, not per-step changes. Each step is measured against the
      // previous x and y, which are updated only at the end.
      dx+=new_x-x;
      dy+=new_y-y;
      
      now_Position.x_int=new_x;
      now_Position.y_int=new_y;

      // A step over 500 in x, or over 350 in y, is undone by 1024 or 768. Example: x going from
      // 1010 to 5 adds -1005, then +1024, netting +19. The start point then moves to the new
      // position.
      if (new_x-x>500){
        dx-=1024;
        startPointChange=true;
      }else if (new_x-x<-500){
        dx+=1024;
        startPointChange=true;
      }

      if (new_y-y>350){
        dy-=768;
        startPointChange=true;
      }else if (new_y-y<-350){
        dy+=768;
        startPointChange=true;
      }

      if (startPointChange){
        start_Position.x_dbl=new_x;
        start_Position.y_dbl=new_y;
      }

      
      fn=frameNumber;
      // Frames wrap with +256, and fn2 sums all frames since set.
      dfn=fn-fn1;
      if (dfn<0) dfn+=256;
      fn2+=dfn;
      fn1=fn;

      // With no net movement yet, the slope, counter, speeds and stored x and y are all left as
      // they were.
      if (dx==0 && dy==0) return;
      
      if (dx==0) m=Double.NaN;
      else if (dy==0) m=0;
      else m=dy/dx;
      
      internalCounter++;
      
      // The direction is fixed once, on the fifth update with movement, because internalCounter
      // starts at 1 and must exceed 5. The horizontal and vertical parts add their enum values,
      // and a zero component adds nothing.
      if ((!cls_directionDetected) && internalCounter>5){
        asteroid_Direction=DIRECTION.UNKNOWN;
        if (dx>0) asteroid_Direction+=(int)DIRECTION.LEFT_TO_RIGHT;
        else if (dx<0) asteroid_Direction+=(int)DIRECTION.RIGHT_TO_LEFT;
        if (dy>0) asteroid_Direction+=(int)DIRECTION.UP_DOWN;
        else if (dy<0) asteroid_Direction+=(int)DIRECTION.DOWN_UP;
        cls_directionDetected=true;
      }



      // The length of the total displacement, divided by the frames counted since set. Example: dx
      // 30, dy 40 and fn2 10 give 5 per frame. asteroid_speed2 averages these values by dividing
      // by internalCounter, which began at 1.
      asteroid_speed=Math.Sqrt(dx*dx+dy*dy)/fn2;
      asteroid_kumulate_speed+=asteroid_speed;
      asteroid_speed2=asteroid_kumulate_speed/internalCounter;


      // The intercept passes through the newest point, and it is NaN whenever m is NaN.
      b=new_y-m*new_x;

      x2=x;
      y2=y;
      x=new_x;
      y=new_y;      
    }

    public void setTarget(){
      if (!cls_directionDetected)return;
      Target tmp=new Target();
      tmp.object_x=x;
      tmp.object_y=y;
      tmp.object_speed=asteroid_speed;
      tmp.object_radius=Radius;
      tmp.object_direction=asteroid_Direction;
      tmp.object_m=m;
      tmp.object_b=b;
      tmp.asteroidObject=AsteroidObject.Asteroid;
      tmp.objectPosition_start=start_Position;
      tmp.objectPosition_now=now_Position;
      TargetData.setTargetData(ref tmp);
    }

    private bool cls_directionDetected;
    private bool cls_collisionCourse;
    private bool cls_movingCloser;
  }
}

/*
 * A lighter asteroid tracker. set picks a radius from the size code and creates a Target_new, and
 * each setParameter moves it and adds it to TargetData.NewTargetObjects, keyed by the current
 * count. set must run first, since cls_target starts null.
 */
using System;

namespace pelteRix{
  public class Asteroid_new{
    private const int RADIUS_ASTEROID_GROSS=40;
    private const int RADIUS_ASTEROID_MITTEL=20;
    private const int RADIUS_ASTEROID_KLEIN=8;

    private Target_new cls_target;
    
    private int cls_type;
    private int cls_radius;

    public void set(int x, int y, int type, int sf, int frameNumber, int asteroidNo){
      cls_type=type;
      switch (sf){
        case 0: cls_radius=RADIUS_ASTEROID_GROSS; break;
        case 15: cls_radius=RADIUS_ASTEROID_MITTEL; break;
        case 14: cls_radius=RADIUS_ASTEROID_KLEIN; break;
      }

      cls_target=new Target_new(x, y, frameNumber, FLUGOBJECT.Asteroid, cls_radius);
    }

    public void setParameter(int new_x, int new_y, char frameNumber){
      cls_target.MoveTarget(new_x, new_y, frameNumber);
      TargetData.NewTargetObjects.Add(TargetData.NewTargetObjects.Keys.Count, cls_target);
    }
  }
}

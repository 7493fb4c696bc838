/*
 * Tracks the single saucer. set clears TargetData.SaucerObjects and stores a fresh Target_new
 * under key 1. Size code 15 or 14 picks a SaucerGroesse radius, and any other code gets 40 and a
 * console message. setParameter moves that target.
 */
using System;

namespace pelteRix{
  public class Saucer_new{
    private Target_new cls_target;
    
    public void set(int x, int y, int saucerSize, int frameNumber){
      TargetData.SaucerObjects.Clear();
      int radius=0;
      switch (saucerSize){
        case 15: radius=(int)SaucerGroesse.GROSS; break;
        case 14: radius=(int)SaucerGroesse.MITTEL; break;
        default: 
          radius=40;
          Console.WriteLine(String.Format("Unbekannte Saucer-Size: {0}",saucerSize));
          break;
      }
      cls_target=new Target_new(x, y, frameNumber, FLUGOBJECT.Saucer, radius);
      TargetData.SaucerObjects.Add(1, cls_target);
    }
    
    public void setParameter(int new_x, int new_y, char frameNumber){
      cls_target.MoveTarget(new_x, new_y, frameNumber);
    }
  }
}

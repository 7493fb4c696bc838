/*
 * Tracks up to 8 shots across frames. For each frame the caller passes every shot position to set,
 * then calls endSet once. A position within 12 units per elapsed frame of an active slot's last
 * position extends that slot. Slots not updated in this frame go inactive, and the remaining
 * positions start new slots in the first free one. A shot starting within 30 units of a present
 * saucer is marked as a saucer shot, and its path is tested each frame against a circle round the
 * ship.
 */
using System.Collections;

namespace pelteRix{
  public class Shot_new{
    private const int MAX_SHOTS=8;
    private int last_frame;
    private int actual_frame;
    private int delta_Frame;
    private Target_Shot[] cls_shots;
    private Punkt_new new_Position=null;
    private Punkt_new help_Position=null;
    private ArrayList tmpShots= new ArrayList(MAX_SHOTS);
    private Hashtable tmpHash=new Hashtable(MAX_SHOTS);
    
    public Shot_new(){
      cls_shots=new Target_Shot[MAX_SHOTS];
      help_Position=new Punkt_new(0, 0);
      delta_Frame=0;
      for (int i=0; i<MAX_SHOTS; i++){
        cls_shots[i]=new Target_Shot();
        cls_shots[i].is_active=false;
        cls_shots[i].Fluglinie=new Gerade_new(0, 0, 100, 0);
      }
      tmpHash.Clear();
    }


    /// <summary>
    /// Frame counter wrap: last 250 and now 3 give -247+256=9. The key x*1000+y (512,300 gives
    /// 512300) stays unique only for y in 0..999, and duplicate positions in a frame are dropped.
    /// </summary>
    public void set(int x, int y, int frameNumber){
      // delta_Frame changes only when a new frame number arrives, so all positions of one frame
      // share it.
      if (actual_frame!=frameNumber){
        actual_frame=frameNumber;
        delta_Frame=actual_frame-last_frame;
        if (delta_Frame<0)delta_Frame+=256;
      }
      int newKey=x*1000+y;
      // endSet reads only the keys.
      if (!tmpHash.ContainsKey(newKey)) tmpHash.Add(newKey, new_Position);
      last_frame=actual_frame;
    }
    
    public void endSet(){
      tmpShots.Clear();
      foreach (int tmpkey in tmpHash.Keys) tmpShots.Add(tmpkey);
      int tmpX, tmpY, tmpKey, j;
      double tmpDistance;
      bool matchingShot;
      for (int i=0; i<tmpShots.Count; i++){
        matchingShot=false;
        tmpKey=(int)tmpShots[i];
        tmpX=tmpKey/1000;
        tmpY=tmpKey-tmpX*1000;
        help_Position.Set(tmpX, tmpY);
        for (j=0; j<MAX_SHOTS; j++){
          if (cls_shots[j].is_active && cls_shots[j].last_Position!=null){
            // When delta_Frame is 0, the quotient is infinity or NaN, so nothing matches and each
            // position opens a new slot.
            tmpDistance=help_Position.Distance(cls_shots[j].last_Position);
            // The first active slot within 12 units per frame wins, not the nearest one.
            matchingShot=(((tmpDistance)/delta_Frame)<12);
            if (matchingShot){
              setShotParameter(j, tmpX, tmpY);
              // -1 marks the position as consumed, so the allocation loop skips it.
              tmpShots[i]=-1;                
              break;
            }  
          }
        }
      }

      // This runs before new slots are opened, so only slots left unmatched in this frame are
      // dropped.
      for (j=0; j<MAX_SHOTS; j++){
        if (cls_shots[j].is_active && cls_shots[j].actualframeNumber!=actual_frame){
          cls_shots[j].is_active=false;
        }    
      }

      while (tmpShots.Count>0){
        if ((int)tmpShots[0]==-1){
          tmpShots.RemoveAt(0);
        }else{
          tmpKey=(int)tmpShots[0];
          tmpX=tmpKey/1000;
          tmpY=tmpKey-tmpX*1000;
          for (j=0; j<MAX_SHOTS; j++){
            // If all 8 slots are active, the position is discarded.
            if (!cls_shots[j].is_active){
              resetShot(j, tmpX, tmpY);
              break;
            }
          }
          tmpShots.RemoveAt(0);
        }
      }
      tmpHash.Clear();
    }

    private void setShotParameter(int shotNumber, int tmpX, int tmpY){
      cls_shots[shotNumber].now_position.Set(tmpX, tmpY);
      cls_shots[shotNumber].actualframeNumber=actual_frame;
      cls_shots[shotNumber].is_active=true;
      cls_shots[shotNumber].deltaFrames+=delta_Frame;
      // The average speed from the start position over all frames since the slot opened.
      cls_shots[shotNumber].speed=cls_shots[shotNumber].now_position.Distance(cls_shots[shotNumber].start_Position)/cls_shots[shotNumber].deltaFrames;
      if (cls_shots[shotNumber].saucer_shot){
        cls_shots[shotNumber].Fluglinie.Set(cls_shots[shotNumber].start_Position, cls_shots[shotNumber].now_position);
        // The line from start to now is tested against a circle of radius 20 round the ship.
        // hit_frame is the gap beyond ship_radius divided by speed, truncated to whole frames.
        cls_shots[shotNumber].hit_ship=cls_shots[shotNumber].Fluglinie.schneidet_Kreis(new Kreis(TargetData.shipPosition, 20))>=0;
        cls_shots[shotNumber].hit_frame=(int)((cls_shots[shotNumber].now_position.Distance(TargetData.shipPosition)-TargetData.ship_radius)/cls_shots[shotNumber].speed);
        if (cls_shots[shotNumber].hit_ship){
          // A hit counts only while the shot is closing in. This relies on last_Position still
          // holding the previous frame's point, which is why it is overwritten only at the end.
          cls_shots[shotNumber].hit_ship=(cls_shots[shotNumber].last_Position.Distance(TargetData.shipPosition)>cls_shots[shotNumber].now_position.Distance(TargetData.shipPosition));
          if (cls_shots[shotNumber].hit_ship && cls_shots[shotNumber].hit_frame<15){
            TargetData.ConsoleWriteLine("Achtung Aufschlag Distanz{0:#.0} hit_Frame({1})",cls_shots[shotNumber].now_position.Distance(TargetData.shipPosition), cls_shots[shotNumber].hit_frame);
          }
        }
      }
      cls_shots[shotNumber].last_Position.Set(tmpX, tmpY);
    }

    private void resetShot(int shotNumber, int x, int y){
      cls_shots[shotNumber].start_Position=new Punkt_new(x, y);
      cls_shots[shotNumber].last_Position=new Punkt_new(x, y);
      cls_shots[shotNumber].now_position=new Punkt_new(x, y);
      cls_shots[shotNumber].next_Position=null;
      cls_shots[shotNumber].speed=0;
      cls_shots[shotNumber].is_active=true;
      cls_shots[shotNumber].flugbahn=null;
      cls_shots[shotNumber].deltaFrames=0;
      cls_shots[shotNumber].actualframeNumber=actual_frame;
      // speed and deltaFrames stay 0 until the slot is matched in a later frame.
      cls_shots[shotNumber].saucer_shot=(TargetData.saucerPresent && cls_shots[shotNumber].start_Position.Distance(TargetData.saucerPosition)<30);
    }

    /// <summary>
    /// Returns the array itself, so callers see the live slots.
    /// </summary>
    public Target_Shot[] shots{
      get{
        return cls_shots;
      }
    }
  }
}

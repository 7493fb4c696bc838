/*
 * Plane geometry for path prediction. Gerade holds a line through two points in slope-intercept
 * form, with flags for lines along either axis. It offers evaluation at a given x or y,
 * intersection with another line, a discriminant test and intersection points against a circle,
 * and checks on which side of its start or end point a point lies. Kreis holds a centre and radius
 * and copies the centre point it is given.
 */
using System;

namespace pelteRix{
  /// <summary>
  /// Line in y=m*x+b form. parallele_X_Achse is set when dy is 0 and parallele_Y_Achse when dx is
  /// 0. In those cases m stays 0, cls_fxy holds y2 or x2, and b is y2 along the x axis.
  /// </summary>
  public class Gerade
  {
    private double cls_m;
    private double cls_b;
    private double cls_fxy;
    
    private double cls_dx;
    private double cls_dy;

    private Punkt cls_startPoint;
    private Punkt cls_endPoint;
    
    private bool parallele_X_Achse;
    private bool parallele_Y_Achse;
    // Along the y axis: dx 0, dy not 0.
    private bool senkrecht{
      get{
        return parallele_Y_Achse && !parallele_X_Achse;
      }
    }

    public Gerade(Punkt punkt1, Punkt punkt2){
      cls_startPoint=new Punkt(punkt1.x_dbl, punkt1.y_dbl);
      cls_endPoint=new Punkt(punkt2.x_dbl, punkt2.y_dbl);
      init_Gerade();
    }

    /// <summary>
    /// Gives the same result as init_Gerade, but the differences come from the x and y members of
    /// the points, while the stored endpoints use the double coordinates.
    /// </summary>
    public Gerade(Punkt_new punkt1, Punkt_new punkt2){
      double x1, y1, x2, y2;
      cls_startPoint=new Punkt(punkt1.x_dbl, punkt1.y_dbl);
      cls_endPoint=new Punkt(punkt2.x_dbl, punkt2.y_dbl);
      x1=punkt1.x;
      y1=punkt1.y;
      x2=punkt2.x;
      y2=punkt2.y;
      cls_dx=x2-x1;
      cls_dy=y2-y1;
      parallele_X_Achse=(cls_dy==0);
      parallele_Y_Achse=(cls_dx==0);
      if (parallele_X_Achse){
        cls_b=cls_fxy=y2;
      }else if (parallele_Y_Achse){
        cls_fxy=x2;
      }else{
        cls_m=cls_dy/cls_dx;
        cls_b=y2-cls_m*x2;
      }
    }

    private void init_Gerade(){
      double x1, y1, x2, y2;
      x1=cls_startPoint.x_dbl;
      y1=cls_startPoint.y_dbl;
      x2=cls_endPoint.x_dbl;
      y2=cls_endPoint.y_dbl;

      cls_dx=x2-x1;
      cls_dy=y2-y1;
      
      // Two equal points set both flags. The x-axis branch wins, so the line is treated as
      // horizontal at y2 and senkrecht is false.
      parallele_X_Achse=(cls_dy==0);
      parallele_Y_Achse=(cls_dx==0);
      if (parallele_X_Achse){
        cls_b=cls_fxy=y2;
      }else if (parallele_Y_Achse){
        cls_fxy=x2;
      }else{
        cls_m=cls_dy/cls_dx;
        cls_b=y2-cls_m*x2;
      }
    }
    public double schneidet_Kreis(Kreis kreis){
      return Diskriminante(this, kreis);
    }


    static public Punkt[] Schnittpunkte_Gerade_mit_Kreis(Gerade gerade, Kreis kreis){
      Punkt[] schnittPunkte=null;

      // Works relative to the circle centre. y1 is the line's height above the centre at the
      // centre's x, and solving (1+m²)u²+2m·y1·u+y1²−r²=0 for the offset u gives the roots below.
      // Example: m 0, y1 0 and r 5 give w 5 and points 5 to the left and right of the centre.
      double y1=gerade.y(kreis.mittelpunkt.x_dbl)-kreis.mittelpunkt.y_dbl;
      double yq=y1*y1;

      double steigungsQuadratPlus1=1.0+gerade.m*gerade.m;
      double rQuadratsteigQuadrat=kreis.radius*kreis.radius*steigungsQuadratPlus1;

      double discriminante=rQuadratsteigQuadrat-yq;
      // A line that misses the circle gives null, a tangent gives one point, and any other line
      // gives two.
      if (discriminante<0){
        return null;
      }

      double schnittPunkt_x, schnittPunkt_y;
      if (discriminante==0){
        schnittPunkt_y=y1/steigungsQuadratPlus1;
        schnittPunkt_x=-gerade.m*schnittPunkt_y;
        schnittPunkt_x+=kreis.mittelpunkt.x_dbl;
        schnittPunkt_y+=kreis.mittelpunkt.y_dbl;
        schnittPunkte=new Punkt[1];
        schnittPunkte[0]=new Punkt(schnittPunkt_x,schnittPunkt_y);
      }else{
        double w =Math.Sqrt(discriminante);
        
        schnittPunkt_x=(-gerade.m*y1+w)/steigungsQuadratPlus1;
        schnittPunkt_y=(y1+gerade.m*w)/steigungsQuadratPlus1;

        double schnittPunkt_x_2=(-gerade.m*y1-w)/steigungsQuadratPlus1;
        double schnittPunkt_y_2=(y1-gerade.m*w)/steigungsQuadratPlus1;

        schnittPunkt_x+=kreis.mittelpunkt.x_dbl;
        schnittPunkt_y+=kreis.mittelpunkt.y_dbl;

        schnittPunkt_x_2+=kreis.mittelpunkt.x_dbl;
        schnittPunkt_y_2+=kreis.mittelpunkt.y_dbl;
        
        schnittPunkte=new Punkt[2];

        schnittPunkte[0]=new Punkt(schnittPunkt_x,schnittPunkt_y);
        schnittPunkte[1]=new Punkt(schnittPunkt_x_2,schnittPunkt_y_2);
      }
      return schnittPunkte;
    }



    /// <summary>
    /// True when each offset of the point from the end point has the sign of dx and dy, or is 0.
    /// Whether the point lies on the line is not checked. Example: (0,0)→(10,5) and the point
    /// (12,7) give 20≥0 and 10≥0, so the result is true.
    /// </summary>
    public bool Punkt_verlaengert_Gerade(Punkt point){
      bool rtc;

      double dx_permitted=point.x_dbl-cls_endPoint.x_dbl;
      double dy_permitted=point.y_dbl-cls_endPoint.y_dbl;
      
      rtc=((dx_permitted*cls_dx>=0) && (dy_permitted*cls_dy>=0));
      
      return rtc;
    }


    /// <summary>
    /// The same sign test, measured from the start point, so any point ahead of the start in both
    /// axes passes.
    /// </summary>
    public bool Punkt_auf_Gerade(Punkt point){
      bool rtc;

      double dx_permitted=point.x_dbl-cls_startPoint.x_dbl;
      double dy_permitted=point.y_dbl-cls_startPoint.y_dbl;

      rtc=((dx_permitted*cls_dx>=0) && (dy_permitted*cls_dy>=0));
      
      return rtc;
    }



    public Punkt schneidet_Gerade(Gerade gerade){
      return schneidet_Gerade(gerade, 0, 0);  
    }

    /// <summary>
    /// When x_max and y_max are both nonzero, the result must lie within 0..x_max and 0..y_max.
    /// Parallel lines return null. Example: y=x and y=-x+4 meet at (2,2).
    /// </summary>
    public Punkt schneidet_Gerade(Gerade gerade, int x_max, int y_max){
      Punkt schnittPunkt;
      double schnittPunkt_x, schnittPunkt_y;
      // Equal y values give m·x+b = m'·x+b', so x=(b−b')/(m'−m).
      double deltaB=b-gerade.b;
      double deltaM=gerade.m-m;
      // A line along the y axis has no m; it meets any other line at its x.
      if (senkrecht!=gerade.senkrecht) schnittPunkt_x=senkrecht ? cls_fxy : gerade.cls_fxy;
      else if (deltaM==0)return null;
      else schnittPunkt_x=deltaB/deltaM;
      // y comes from whichever line is not along the y axis. Two lines along the y axis both have
      // m 0, so deltaM is 0 and null is returned.
      schnittPunkt_y=senkrecht ? gerade.y(schnittPunkt_x) : y(schnittPunkt_x);
      // A zero in either limit turns the bounds check off.
      if(x_max!=0 && y_max!=0){
        if (schnittPunkt_x<0 || schnittPunkt_y<0 || schnittPunkt_x>x_max || schnittPunkt_y>y_max)return null;
      }
      schnittPunkt=new Punkt(schnittPunkt_x, schnittPunkt_y);
      return schnittPunkt;
    }

    /// <summary>
    /// r²(1+m²) minus the squared vertical gap from line to centre (the horizontal one for a line
    /// along the y axis). A negative value means the line misses the circle.
    /// </summary>
    static public double Diskriminante(Gerade gerade, Kreis kreis){
      // A line along the y axis has m 0; its gap to the centre is taken along x.
      double y1=gerade.senkrecht ? gerade.cls_fxy-kreis.mittelpunkt.x_dbl
        : gerade.y(kreis.mittelpunkt.x_dbl)-kreis.mittelpunkt.y_dbl;
      double yq=y1*y1;
      
      // For a line along the y axis m is 0, so the result is r² minus the squared x gap. Example:
      // x=3 and a radius-5 circle at the origin give 25−9=16, which is a hit.
      double steigungsQuadratPlus1=1.0+gerade.m*gerade.m;
      double rQuadrat=kreis.radius*kreis.radius;

      double rQuadratsteigQuadrat=rQuadrat*steigungsQuadratPlus1;

      double discriminante=rQuadratsteigQuadrat-yq;
      
      return discriminante;
    }

    public double x(int y){
      return x((double)y);
    }

    public double x(double y){
      // For a line along the x axis cls_m is 0, so the double division gives infinity, or NaN when
      // y equals b.
      if (parallele_Y_Achse)return cls_fxy;
      double rtc=(y-cls_b)/cls_m;
      return rtc;
    }

    public double y(int x){
      return y((double)x);
    }

    public double y(double x){
      if (parallele_X_Achse)return cls_fxy;
      double rtc=x*cls_m+cls_b;
      return rtc;
    }
    
    public double m{
      get{
        return cls_m;
      }
    }

    public double b{
      get{
        return cls_b;
      }
    }
    public double dx{
      get{
        return cls_dx;
      }
    }

    public double dy{
      get{
        return cls_dy;
      }
    }
  }

  public class Kreis
  {
    private Punkt cls_mittelpunkt;
    private double cls_radius;


    public Kreis(Punkt new_mittelpunkt, double new_radius){
      // The centre is copied into a new Punkt, so later changes to the caller's point do not move
      // the circle.
      cls_mittelpunkt=new Punkt(new_mittelpunkt.x_dbl, new_mittelpunkt.y_dbl);
      cls_radius=new_radius;
    }

    public Kreis(Punkt_new new_mittelpunkt, double new_radius){
      cls_mittelpunkt=new Punkt(new_mittelpunkt.x_dbl, new_mittelpunkt.y_dbl);
      cls_radius=new_radius;
    }

    public Punkt mittelpunkt{
      get{
        return cls_mittelpunkt;
      }
      // Copies the coordinates into the existing centre instead of replacing it.
      set{
        cls_mittelpunkt.x_dbl=value.x_dbl;
        cls_mittelpunkt.y_dbl=value.y_dbl;
      }
    }

    public double Diskriminante(){
      return 0;
    }

    public double radius{
      get{
        return cls_radius;
      }
      set{
        cls_radius=value;
      }
    }
    
  }



}

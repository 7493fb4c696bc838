using System;

namespace pelteRix {
    /// <summary>
    /// ermitteln einer Geradengleichung
    /// </summary>
    public class Gerade_new {
        private double cls_m;
        private double cls_b;
        private double cls_fxy;
        private double cls_dx;
        private double cls_dy;
        private DIRECTION direction;
        private Punkt_new cls_startPoint;
        private Punkt_new cls_endPoint;
        private bool parallele_X_Achse = false;
        private bool parallele_Y_Achse = false;
        /// <summary>
        /// get => Steigung der Geraden
        /// </summary>
        public double m {
            get { return cls_m;}
        }

        /// <summary>
        /// get => b der Geraden
        /// [y = m * x + b]
        /// </summary>
        public double b { 
            get { return  cls_b;}
        }

        public double dx {
            get { return cls_dx;}
        }

        public double dy {
            get { return cls_dy;}
        }
        

        public Gerade_new(int start_x, int start_y, int end_x, int end_y) {
            cls_startPoint = new Punkt_new(start_x, start_y);
            cls_endPoint   = new Punkt_new(end_x, end_y);
            // Both constructors copy the points through x and y, so fractional coordinates are cut
            // to integers.
            Set(cls_startPoint, cls_endPoint);
        }


        public Gerade_new(Punkt_new start_punkt, Punkt_new end_punkt) {
            cls_startPoint = new Punkt_new(start_punkt.x, start_punkt.y);
            cls_endPoint   = new Punkt_new(end_punkt.x, end_punkt.y);
            Set(cls_startPoint, cls_endPoint);
        }


        public void Set(int start_x, int start_y, int end_x, int end_y) {
            Set((double)start_x, (double)start_y,(double)end_x, (double)end_y);
        }


        public void Set(Punkt_new start_punkt, Punkt_new end_punkt) {
            double start_x = start_punkt.x_dbl;
            double start_y =  start_punkt.y_dbl;
            double end_x   =  end_punkt.x_dbl;
            double end_y   =  end_punkt.y_dbl;
            Set(start_x, start_y, end_x, end_y);
        }

        public void Set(double start_x, double start_y, double end_x, double end_y) {
            cls_dx = end_x - start_x;
            cls_dy = end_y - start_y;
            // Horizontal: m is 0 and y is constant. Vertical: m and b are NaN and fxy holds the
            // constant x.
            parallele_X_Achse = (cls_dy == 0) ? true : false;
            parallele_Y_Achse = (cls_dx == 0) ? true : false;

            if (parallele_X_Achse) {
                cls_m     = 0;
                cls_b     = end_y;
                cls_fxy   = end_y;
            }
            else if (parallele_Y_Achse) {
                cls_m     = double.NaN;
                cls_b     = double.NaN;
                cls_fxy   = end_x;
            }
            else {
                cls_m = cls_dy / cls_dx;
                // b taken from the end point; e.g. a line from (0,0) to (2,4) has m = 2 and b = 4
                // - 8 = 0.
                cls_b = end_y - (cls_m * end_x);
            } 
        } //-- Set --

        public double schneidet_Kreis(Kreis kreis) {
            return Diskriminante(this, kreis);
        }


        public static Punkt[] Schnittpunkte_Gerade_mit_Kreis(Gerade_new gerade, Kreis kreis) {
            double yDelta, yDeltaP2, PowM, radiusSquare, diskriminante;   
            double schnittpunktX, schnittpunktY, wurzel;
            Punkt[] p = null;
            
            // Solves the circle equation with the line shifted to the circle centre; yDelta is the
            // line's height above the centre at the centre's x.
            yDelta = gerade.y(kreis.mittelpunkt.x_dbl) - kreis.mittelpunkt.y_dbl;
            yDeltaP2 = (yDelta * yDelta);
            PowM = 1 + (gerade.m * gerade.m);
            
            // Discriminant r²(1+m²) - yDelta²: negative means miss, zero a tangent point, positive
            // two crossings.
            radiusSquare = (kreis.radius * kreis.radius) * PowM;
            diskriminante = radiusSquare - yDeltaP2;

            if (diskriminante < 0) 
                return null;

            if (diskriminante == 0) {
                schnittpunktY = yDelta / PowM;                        
                schnittpunktX = -gerade.m * schnittpunktY;            
                schnittpunktX = schnittpunktX + kreis.mittelpunkt.x_dbl;               
                schnittpunktY = schnittpunktY + kreis.mittelpunkt.y_dbl;    
                p = new Punkt[1];
                p[0] = new Punkt(schnittpunktX, schnittpunktY);         
            }
            
            if (diskriminante > 0) {
                wurzel = Math.Sqrt(diskriminante);                               
                        
                schnittpunktX = (-gerade.m * yDelta + wurzel) / PowM;           
                schnittpunktY = (yDelta + gerade.m * wurzel) / PowM;            
                                                
                double schnittpunktX_2 = (-gerade.m * yDelta - wurzel) / PowM;  
                double schnittpunktY_2 = (yDelta - gerade.m * wurzel) / PowM;
                schnittpunktX   = schnittpunktX   + kreis.mittelpunkt.x_dbl;
                schnittpunktY   = schnittpunktY   + kreis.mittelpunkt.y_dbl;
                schnittpunktX_2 = schnittpunktX_2 + kreis.mittelpunkt.x_dbl;
                schnittpunktY_2 = schnittpunktY_2 + kreis.mittelpunkt.y_dbl;
                        
                p = new Punkt[2];
                p[0] = new Punkt(schnittpunktX, schnittpunktY);
                p[1] = new Punkt(schnittpunktX_2, schnittpunktY_2);
            }
            return p;
        }


        /// <summary>
        /// prueft, ob der Punkt nicht in Richtung Startpunkt liegt
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool Punkt_verlaengert_Gerade(Punkt point) {
            bool point_verlaengert = false;
            double px, py;

            // True when the point lies beyond the end point in the line's direction, checked per
            // axis; a zero dx or dy leaves that axis unrestricted.
            px = point.x_dbl - cls_endPoint.x_dbl;
            py = point.y_dbl - cls_endPoint.y_dbl;
            point_verlaengert = (((px * cls_dx) >= 0) && ((py * cls_dy) >= 0)) ? true : false;
            return point_verlaengert;
        }


        /// <summary>
        /// prueft, ob der Punkt zwischen Start und Ende der Gerade liegt.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool Punkt_auf_Gerade(Punkt point) {
            bool punkt_auf_gerade = false;
            double px, py;

            // Same sign test from the start point, and reversed from the end point, so the point
            // must lie between start and end on both axes.
            px = point.x_dbl - cls_startPoint.x_dbl;
            py = point.y_dbl - cls_startPoint.y_dbl;
            punkt_auf_gerade = (((px * cls_dx) >= 0) && ((py * cls_dy) >= 0)
                && ((point.x_dbl - cls_endPoint.x_dbl) * cls_dx <= 0) && ((point.y_dbl - cls_endPoint.y_dbl) * cls_dy <= 0)) ? true : false;
            return punkt_auf_gerade;
        }
            

        /// <summary>
        /// berechnet den Schnittpunkt zwischen zwei Geraden, der eine muss eine Steigung <> 0 haben
        /// </summary>
        /// <param name="gerade"></param>
        /// <returns></returns>
        public Punkt_new schneidet_Gerade(Gerade_new gerade) {
             double schnittpunktX, schnittpunktY;

             double zaehler  = this.b - gerade.b;
             double nenner = gerade.m - this.m;
            // A vertical line has m NaN: two of them are parallel, one meets the other line at its x.
            if (nenner == 0 || double.IsNaN(this.m) && double.IsNaN(gerade.m)) {
                return null;
            } else {
                schnittpunktX = double.IsNaN(this.m) ? cls_fxy : double.IsNaN(gerade.m) ? gerade.cls_fxy : zaehler / nenner;
                schnittpunktY = double.IsNaN(this.m) ? gerade.y(schnittpunktX) : y(schnittpunktX);

                return new Punkt_new(schnittpunktX, schnittpunktY);
            }
        }
        
        /// <summary>
        /// prueft, ob sich die zwei Geraden schneiden und berechnet endlichen Schnittpunkt.
        /// Bei gleicher Steigung gibt es keinen Schnittpunkt.
        /// </summary>
        /// <param name="gerade"></param>
        /// <param name="x_max"></param>
        /// <param name="y_max"></param>
        /// <returns></returns>
        public Punkt_new schneidet_Gerade(Gerade_new gerade, int x_max, int y_max) {
            Punkt_new p;
            double schnittpunktX=0, schnittpunktY=0;

            // Equal slopes mean parallel lines; so do two vertical lines, whose m is NaN.
            if (gerade.m == this.m || double.IsNaN(gerade.m) && double.IsNaN(this.m)) {   // Berechnung nicht moeglich
                return null;
            } else if (this.b == gerade.b) {
                schnittpunktX = 0;
                schnittpunktY = this.b;
            } else if (this.parallele_X_Achse || this.parallele_Y_Achse || gerade.parallele_X_Achse || gerade.parallele_Y_Achse) {
                    if (this.parallele_X_Achse && gerade.parallele_Y_Achse) {
                        schnittpunktX = gerade.cls_startPoint.x_dbl;
                        schnittpunktY = this.cls_startPoint.y_dbl;
                    } else if (this.parallele_Y_Achse && gerade.parallele_X_Achse) {
                        schnittpunktX = this.cls_startPoint.x_dbl;
                        schnittpunktY = gerade.cls_startPoint.y_dbl;
                    } else if (this.parallele_X_Achse) {
                        schnittpunktY = cls_startPoint.y_dbl;
                        schnittpunktX = gerade.x(schnittpunktY);
                    } else if (this.parallele_Y_Achse) {
                        schnittpunktX = cls_startPoint.x_dbl;
                        schnittpunktY = gerade.y(schnittpunktX);
                    } else if (gerade.parallele_X_Achse) {
                        schnittpunktY = gerade.cls_startPoint.y_dbl;
                        schnittpunktX = this.x(schnittpunktY); 
                    } else if (gerade.parallele_Y_Achse) {
                        schnittpunktX = gerade.cls_startPoint.x_dbl;
                        schnittpunktY = this.y(schnittpunktX);
                    }
            } else {
                 double zaehler  = this.b - gerade.b;
                 double nenner = gerade.m - this.m;
                schnittpunktX = zaehler / nenner;
                schnittpunktY = y(schnittpunktX);
            }
            
            // Die Handlungsanweisung beschraenkt den Schnittpunkt auf den gueltigen Flughorizont
            if (x_max != 0 && y_max != 0) {
                if (schnittpunktX < 0  || schnittpunktY < 0 || schnittpunktX > x_max || schnittpunktY > y_max) {
                    return null;
                }
            } 
            p = new Punkt_new(schnittpunktX, schnittpunktY);
            return p;
        }


        /// <summary>
        /// Ergebnis &lt; 0 -> kein Schnittpunkt, der innere Term ist negativ
        /// Ergebnis >= 0 -> Schnittpunkt existiert
        /// </summary>
        /// <param name="gerade"></param>
        /// <param name="kreis"></param>
        /// <returns></returns>
        public static double Diskriminante(Gerade_new gerade, Kreis kreis) {
            double yDelta, yDeltaP2, PowM, PowR, radiusPowM, erg;

            // Returns the discriminant alone, without the crossing points; callers only test its
            // sign. A vertical line (m NaN) meets the circle where its x lies within the radius.
            if (double.IsNaN(gerade.m)) {
                double xDelta = gerade.cls_fxy - kreis.mittelpunkt.x_dbl;
                return kreis.radius * kreis.radius - xDelta * xDelta;
            }
            yDelta = gerade.y(kreis.mittelpunkt.x_dbl) - kreis.mittelpunkt.y_dbl;
            yDeltaP2 = (yDelta * yDelta);
            PowM = 1 + (gerade.m * gerade.m);
            PowR = kreis.radius * kreis.radius;
            radiusPowM = (PowR * PowM);
            erg = radiusPowM - yDeltaP2;
            return erg;
        }


        /// <summary>
        /// get x der Geraden zu einem gegebenen y
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public double x(int  y) {
            // Vertical lines give the constant x, horizontal ones NaN, since no single x exists.
            return x((double)y);
        }

        public double x(double y) {
            double erg;

            if (parallele_Y_Achse) {
                return cls_fxy;
            }
            
            if (parallele_X_Achse) {
                return double.NaN;
            }
            erg = (y - cls_b) / cls_m;
            return erg;
        }

        public double y(int x) {
            return y((double)x);
        }


        public double y(double x) {
            double erg;

            // Horizontal lines give the constant y, vertical ones NaN.
            if (parallele_X_Achse) {
                return cls_fxy;
            }
            
            if (parallele_Y_Achse) {
                return double.NaN;
            }

            erg = (x * cls_m) + cls_b;
            return erg;
        }

    } //-- Gerade_new --
} //-- namespace --

using System;

namespace pelteRix {
    /// <summary>
    /// Point kept both as integers and as doubles; the double constructor cuts the integer copy
    /// toward zero, e.g. 3.9 becomes 3.
    /// </summary>
    public class Punkt_new {
        private int cls_x;
        private int cls_y;
        private int frameNumber;

        private double cls_x_dbl;
        private double cls_y_dbl;


        /// <summary>
        /// get => x
        /// Der x-Anteil der Koordinate des Punktes auf dem playfield
        /// </summary>
        public int x {
            get { return cls_x;}
        }
        

        /// <summary>
        /// get => y
        /// Der y-Anteil der Koordinate des Punktes auf dem playfield
        /// </summary>
        public int y {
            get { return cls_y;}
        }

        public double x_dbl {
            get { return cls_x_dbl;}
        }

        public double y_dbl {
            get {return cls_y_dbl;}
        }

        public Punkt_new(double x, double y) {
            cls_x = (int)x;
            cls_y = (int)y;
            cls_x_dbl = x;
            cls_y_dbl = y;
        }


        public Punkt_new(int x, int y) {
            cls_x = x;
            cls_y = y;
            cls_x_dbl = x;
            cls_y_dbl = y;
        }


        /// <summary>
        /// berechnet den Abstand zwischen dem Ortsvektor und einem anderen Punkt
        /// Pythagoras: a = dx, b = dy => c = sqrt (a * a + b * b )
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public double Distance(Punkt point) {
            double dx, dy;

            // Both Distance overloads use the integer coordinates, so fractions are lost.
            dx = point.x_int - x;
            dy = point.y_int - y;

            return Math.Sqrt((dx * dx) + (dy * dy));
        }

        public double Distance(Punkt_new point) {
            double dx, dy;

            dx = point.x - x;
            dy = point.y - y;

            return Math.Sqrt((dx * dx) + (dy * dy));
        }

        /// <summary>
        /// liefert die Distanz der Entfernung des Ortsvektors von der Koordinate 0, 0
        /// </summary>
        /// <returns></returns>
        public double Distance() {
            double dx;
            double dy;

            dx = x;
            dy = y;   
            return Math.Sqrt((dx * dx) + (dy * dy));
        }


        /// <summary>
        /// liefert das x on this ausgehend vom Bezugspunkt
        /// </summary>
        /// <param name="Bezugspunkt"></param>
        /// <returns></returns>
        public double delta_x(Punkt_new Bezugspunkt) {return cls_x_dbl - Bezugspunkt.x_dbl;}


        /// <summary>
        /// liefert das y on this ausgehend vom Bezugspunkt
        /// </summary>
        /// <param name="Bezugspunkt"></param>
        /// <returns></returns>
        public double delta_y(Punkt_new Bezugspunkt) {return cls_y_dbl - Bezugspunkt.y_dbl;}


        /// <summary>
        /// Bewegt den Ortsvektor zu dem neuen Punkt. Die bisherige Position wird 
        /// in point_last uebertragen.
        /// </summary>
        /// <param name="new_x"></param>
        /// <param name="new_y"></param>
        /// <param name="point_last"></param>
        /// <returns></returns>
        public void Set(int new_x, int new_y, ref Punkt_new point_last) {   
            // The old integer position is written into point_last before it is overwritten.
            point_last.Set(x, y);
            
            cls_x = new_x;
            cls_y = new_y;
            cls_x_dbl = cls_x;
            cls_y_dbl = cls_y;
        }


        public void Set(int x, int y) {   
            cls_x = x;
            cls_y = y;
            cls_x_dbl = cls_x;
            cls_y_dbl = cls_y;
        }


        /// <summary>
        /// kopiert die Koordinaten des this ueber  @point
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public void CopyToPoint(Punkt_new point) {
            point.Set(x, y);
        } //-- CopyToPoint


        /// <summary>
        /// bewegt den Ortsvektor um dx, dy
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public void Move(int dx, int dy) {
            // Move and Set rebuild the doubles from the integers, so any fractional part is
            // dropped.
            cls_x = cls_x + dx;
            cls_y = cls_y + dy;
            cls_x_dbl = cls_x;
            cls_y_dbl = cls_y;
        }
    } //-- Punkt_new --

} //-- namespace --

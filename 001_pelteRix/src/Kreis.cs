/*
 * Holds a circle as a centre point and a radius; Gerade uses it in its line-circle intersection
 * and discriminant tests.
 */
using System;

namespace pelteRix
{
	public class Kreis
	{
		// ---------------------------------------------------------------------------------------------
		//		Constructor(s)
		// ---------------------------------------------------------------------------------------------
        // ------------------------------------------------------------------------
        public Kreis(Punkt new_mittelpunkt, double new_radius)
		{
			// Each constructor copies the centre into a new Punkt, so later changes to the
			// caller's point do not move the circle.
			cls_mittelpunkt = new Punkt( new_mittelpunkt.x_dbl, new_mittelpunkt.y_dbl );
			cls_radius = new_radius;
		}
        // ------------------------------------------------------------------------
        public Kreis(Punkt_new new_mittelpunkt, double new_radius )
		{
			cls_mittelpunkt = new Punkt( new_mittelpunkt.x_dbl, new_mittelpunkt.y_dbl );
			cls_radius = new_radius;
		}

        // ---------------------------------------------------------------------------------------------
        //		Eigenschaften
        // ---------------------------------------------------------------------------------------------
        // ------------------------------------------------------------------------
        public Punkt mittelpunkt
        {
            // The getter returns the stored Punkt itself, so a caller that changes its coordinates
            // moves this circle.
            get
            {
                return cls_mittelpunkt;
            }
            set
            {
                // The setter copies the coordinates into the existing Punkt instead of replacing
                // it, so references taken from the getter keep following the centre.
                cls_mittelpunkt.x_dbl = value.x_dbl;
                cls_mittelpunkt.y_dbl = value.y_dbl;
            }
        }
        // ------------------------------------------------------------------------

        public double Diskriminante()
		{
			// Returns 0 for every circle; the line-circle discriminant is computed in
			// Gerade.Diskriminante.
			return 0;
		}
        // ------------------------------------------------------------------------
        public double radius
        {
            get { return cls_radius; }
            // The value is stored as given, including zero or negative radii.
            set { cls_radius = value; }
        }

        // ------------------------------------------------------------------------
        /* -----------------------------------------------------------------------------
		 * Attribute
		 * ------------------------------------------------------------------------------ */
        private Punkt cls_mittelpunkt;		// Mittelpunkt des Kreises
		private double cls_radius;			// Radius des Kreises
	}
}

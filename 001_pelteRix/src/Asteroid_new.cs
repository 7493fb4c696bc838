using System;
using pelteRix;

namespace pelteRix
{
    /// <summary>
    /// Asteroid wrapper that maps sprite flags to a hit radius and forwards positions to a
    /// Target_new.
    /// </summary>
    public class Asteroid_new
    {
        // ---------------------------------------------------------------------------------------------
        //		Methoden
        // ---------------------------------------------------------------------------------------------

        //		Methode: void set( int x, int y, int type, int sf, int frameNumber )
        //			x			:	x-Position des erkannten Asteroiden
        //			y			:	y-Position des erkannten Asteroiden
        //			type		:	7 und 6 sind immer vorhanden, 5 und 4 sind selten vorhanden
        //							"0 7 7 0" / "0 7 6 5" 	= groesster Asteroide ( Hitradius = 40 )
        //							"0 6 7 5"				= mittlerer Asteroide ( Hitradius = 20 )
        //							"0 7 7 6"				= kleiner Asteroide ( Hitradius = 8 )
        //			sf			:	15, 10		- normal fliegend
        //							0, 14		- Aufteilen
        //			frameNumber	:	aktuelle Framenummer
        //		Parameter fuer das erkannte Objekt als Erstes ist 
        //		x- und y-Position immer, type und sf manchmal gesetzt

        // ------------------------------------------------------------------------
        public void set(int x, int y, int type, int sf, int frameNumber, int asteroidNo)
        {
            this.cls_type = type;

            // Only flags 0, 15 and 14 set a radius; other values keep the previous radius, 0 for a
            // new object.
            switch (sf)
            {
                case 0:
                    this.cls_radius = RADIUS_ASTEROID_GROSS;
                    break;
                case 15:
                    this.cls_radius = RADIUS_ASTEROID_MITTEL;
                    break;
                case 14:
                    this.cls_radius = RADIUS_ASTEROID_KLEIN;
                    break;
            }
            cls_target = new Target_new(x, y, frameNumber, FLUGOBJECT.Asteroid, cls_radius);
        }
        // ------------------------------------------------------------------------
        public void setParameter(int new_x, int new_y, char frameNumber )
        {
            cls_target.MoveTarget( new_x, new_y, frameNumber);
            // The key is the current count, so entries get consecutive keys 0, 1, 2 and a repeated
            // call per frame adds a duplicate target under a new key.
            TargetData.NewTargetObjects.Add(TargetData.NewTargetObjects.Keys.Count, cls_target);
        }
        // ------------------------------------------------------------------------
        private const int RADIUS_ASTEROID_GROSS = 40;      // grosse Asteroid Radius
        private const int RADIUS_ASTEROID_MITTEL = 20;     // mittlere Asteroid Radius
        private const int RADIUS_ASTEROID_KLEIN = 8;       // kleine Asteroid Radius
        private Target_new cls_target;
        private int cls_type;
        private int cls_radius;
    }
}

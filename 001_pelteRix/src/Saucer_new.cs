using System;
using pelteRix;

namespace pelteRix
{
	/// <summary>
	/// Saucer wrapper; only one saucer is tracked, stored under key 1 in TargetData.SaucerObjects.
	/// </summary>
	public class Saucer_new
	{
		// ---------------------------------------------------------------------------------------------
		//		Methoden
		// ---------------------------------------------------------------------------------------------

		//		Methode: void set( int x, int y, int , int sf, int frameNumber )
		//			x			:	x-Position des erkannten Asteroiden
		//			y			:	y-Position des erkannten Asteroiden
		//			saucerSize			:	15,10		- kleine Saucer
		//							    14,10		- kleine Saucer
		//			frameNumber	:	aktuelle Framenummer
		//		Parameter fuer das erkannte Objekt als Erstes ist 
		//		x- und y-Position immer, saucerSize immer gesetzt

		// ------------------------------------------------------------------------
		public void set( int x, int y, int saucerSize, int frameNumber)
		{
			// Clearing first keeps the single-saucer rule: a new set replaces any earlier saucer.
			TargetData.SaucerObjects.Clear();
			int radius = 0;

			switch( saucerSize )
			{
				case 15:
                    radius = (int)SaucerGroesse.GROSS;
					break;
				case 14:
                    radius = (int)SaucerGroesse.MITTEL;
					break;
                // Unknown sizes get radius 40 so the saucer is still treated as a target.
                default:
                    radius = 40;
                    System.Console.WriteLine(string.Format("Unbekannte Saucer-Size: {0}", saucerSize));
                    break;
			}

            cls_target = new Target_new( x, y, frameNumber, FLUGOBJECT.Saucer, radius);
            TargetData.SaucerObjects.Add(1, cls_target);
		}

        // ------------------------------------------------------------------------
        public void setParameter(int new_x, int new_y, char frameNumber)
        {
            cls_target.MoveTarget(new_x, new_y, frameNumber);
        }
        // ------------------------------------------------------------------------
        private Target_new cls_target;
	}
}

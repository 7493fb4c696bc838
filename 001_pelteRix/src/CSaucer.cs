using System;

namespace pelteRix
{
	public class CSaucer : CFlugobject
	{
		public SaucerGroesse groesse;
		public bool Saucer_Present;

		public int HitFrame(CDrehung hit_drehung)
		{
			return 0;
		}

		/// <summary>
		/// Uses the same 8-units-per-frame match as the rock version and returns the heading at the
		/// first matching step.
		/// </summary>
		public CDrehung HitDrehung	// experimentell
		{
			get
			{
				if (!Saucer_Present)
					return null;

				CDrehung ret = null;
				double max_delta = 8;
				double Distanz, Delta;
				int i=1;
				CPunkt Position_Ship = CTargets.Ship.Position;
				CPunkt Position_Saucer = this.Berechneposition(i);

				if (Position_Saucer == null)
					return null;

				while(i < 80 && ret == null)
				{
					Distanz = Position_Saucer.Entfernung_XY(Position_Ship);
					Delta = Math.Abs(Distanz - max_delta * i);

					if (Delta < Mittlerefluggeschwindigkeit + max_delta)
					{
						ret = CDrehung.getDrehung(
							CDrehung.berechneWinkel(Position_Ship, Position_Saucer));
					}
					i++;
					// The loop variable is reassigned to the shared returned point on every step,
					// so Position_Saucer always refers to that one instance.
					Position_Saucer = this.Berechneposition(i);	// immer das gleiche Objektt -> nicht als lokal deklarieren
				}
				return ret;
			}
		}

		public CDrehung HitDrehung_old	// experimentell
		{
			get
			{
				if (!Saucer_Present)
					return null;

				CDrehung ret = null;
				double max_delta = 8;
				double Distanz, Delta;
				int i=1;
				CPunkt Position_Ship = CTargets.Ship.Position;
				CPunkt Position_Saucer = this.Berechneposition(i);

				if (Position_Saucer == null)
					return null;

				while(i < 80 && ret == null)
				{
					Distanz = Position_Saucer.Entfernung_XY(Position_Ship);
					Delta = Math.Abs(Distanz - max_delta * i);

					if (Delta < Mittlerefluggeschwindigkeit + max_delta)
					{
						ret = CDrehung.getDrehung(
							CDrehung.berechneWinkel(Position_Ship, Position_Saucer));
					}
					i++;
					Position_Saucer = this.Berechneposition(i);	// immer das gleiche Objektt -> nicht als lokal deklarieren
				}
				return ret;
			}
		}
	}
}

/*
 * Tracks one flying object from position samples taken in successive frames and predicts where it
 * will be. SetPosition fills Startposition, then Letzteposition, then Aktuelleposition, and from
 * the fourth call on it moves the current point back into Letzteposition. Each step measures the
 * frame gap, the distance and the speed, shifts older points by the offset KorrektXY returns, and
 * extends the Flugbahn line. After every call, CShot objects refresh their target and
 * FuturePositions is rebuilt from Berechneposition, which extrapolates from the two newest points.
 */
using System;
using System.Collections;

namespace pelteRix
{
	public class CFlugobject : IComparable
	{
		public int Nummer;					// nur für die Asteroiden da die anderen nur 
											// eine Nummer haben
		private int cls_counter = 0;					// Anzahl des setzen
		/// <summary>
		/// A reused buffer that Berechneposition returns, so each call overwrites the point handed
		/// out by the previous call.
		/// </summary>
		private CPunkt cls_position = new CPunkt(0,0);

		public int AktuellerFrame;				// Letzter bekannter FrameFinger
		public CGerade Flugbahn = null;			// Gerade von Startposition bis Aktuelleposition; 
												//	Verlängerung des Vektors
		public double Flugdistanz_aktuell;		// Flugdistanz vom letzten Frame
		public double Flugdistanz_gesamt;		// Flugdistanz bwzogen auf Startpunkt
		public double Fluggeschwindigkeit;// Punkte pro Frame
		public double Mittlerefluggeschwindigkeit;// Durchschnittsgeschwindigkeit alle registrierten Vektoren
		public double Flugwinkel;	// Absolut im Raum
		private CPunkt NullPunkt = new CPunkt(0,0);
		public int Flugzeit = 0;			// Anzahl Frames

		private CKreis Kreisgebiet = new CKreis(0,0,0);
		private ArrayList Punkteliste = new ArrayList();
		public CPunkt Aktuelleposition = null;
		public CPunkt Letzteposition = null;
		public CPunkt Startposition = null;
		public int letzte_Flugzeit = 0;
		private int Flugzeitcounter = 0;
		public bool Positiongesetzt = false;

		public ArrayList FuturePositions = new ArrayList(128);


		public CFlugobject()
		{}

		/// <summary>
		/// Berechnung des Geschoss-Vektors ...
		/// (setzt die Parameter)
		/// </summary>
		/// <param name="x_new"></param>
		/// <param name="y_new"></param>
		/// <param name="frameNumber"></param>
		public void SetPosition(int x_new, int y_new, int frameNumber)
		{
			CPunkt  newPunkt = new CPunkt(x_new, y_new);

			if(Startposition == null)
			{
				Startposition = newPunkt;
				AktuellerFrame = frameNumber;
				letzte_Flugzeit = 0;
				Flugzeit = 0;
			}
			else
			{
				if(Letzteposition == null)
				{
					Letzteposition = newPunkt;
					if(Letzteposition.Entfernung_XY(Startposition) != Letzteposition.Entfernung(Startposition))
					{
						// If the straight distance differs from Entfernung_XY, the offset from
						// KorrektXY is added to the start point, so the distance and speed below
						// use the shifted point.
						CPunkt tmp = Letzteposition.KorrektXY(ref Startposition);
						Startposition += tmp;
					}

					letzte_Flugzeit = frameNumber - AktuellerFrame;
					// Frame numbers wrap at 256, so a negative gap gets 256 added; e.g. frame 250
					// followed by frame 4 gives -246 + 256 = 10.
					if(letzte_Flugzeit < 0) letzte_Flugzeit += 256;
					Flugzeit += letzte_Flugzeit;
					AktuellerFrame = frameNumber;

					Flugdistanz_aktuell = Letzteposition.Entfernung(Startposition);
					Flugdistanz_gesamt = Flugdistanz_aktuell;
					Fluggeschwindigkeit = Flugdistanz_aktuell / letzte_Flugzeit;
					Mittlerefluggeschwindigkeit = Fluggeschwindigkeit; // Starpunkt

				}
				else if(Aktuelleposition == null)
				{
					Aktuelleposition = new CPunkt(x_new, y_new);
					if(Aktuelleposition.Entfernung_XY(Letzteposition) != Aktuelleposition.Entfernung(Letzteposition))
					{
						CPunkt tmp = Aktuelleposition.KorrektXY(ref Letzteposition);
						Letzteposition += tmp;
						Startposition += tmp;
					}

					letzte_Flugzeit = frameNumber - AktuellerFrame;
					if(letzte_Flugzeit < 0) letzte_Flugzeit += 256;
					Flugzeit += letzte_Flugzeit;
					AktuellerFrame = frameNumber;

					Flugdistanz_aktuell = Aktuelleposition.Entfernung(Letzteposition);
					Flugdistanz_gesamt += Flugdistanz_aktuell;
					Fluggeschwindigkeit = Flugdistanz_aktuell / letzte_Flugzeit;
					Mittlerefluggeschwindigkeit = Fluggeschwindigkeit; // Starpunkt
				}
				else
				{
					// From the fourth sample on, the previous current point is copied into
					// Letzteposition before the new coordinates overwrite Aktuelleposition in
					// place.
					Aktuelleposition.CopyTo(ref Letzteposition);
					Aktuelleposition.x = x_new;
					Aktuelleposition.y = y_new;

					CPunkt tmp = Aktuelleposition.KorrektXY(ref Letzteposition);
					if(tmp != NullPunkt)
					{
						Letzteposition += tmp;
						Startposition += tmp;
					}

					letzte_Flugzeit = frameNumber - AktuellerFrame;
					if(letzte_Flugzeit < 0) letzte_Flugzeit += 256;
					// A gap of 0 is only logged; dividing the double distance by it below makes
					// the speed Infinity or NaN instead of throwing.
					if(letzte_Flugzeit == 0)
					{
						Console.WriteLine("Flugzeit = 0");
					}
					Flugzeit += letzte_Flugzeit;
					AktuellerFrame = frameNumber;

					Flugdistanz_aktuell = Aktuelleposition.Entfernung(Letzteposition);
					Flugdistanz_gesamt = Aktuelleposition.Entfernung(Startposition);
					Fluggeschwindigkeit = Flugdistanz_aktuell / letzte_Flugzeit;
					if(Flugzeitcounter == 0)
					{
						Mittlerefluggeschwindigkeit = Fluggeschwindigkeit;
						Flugzeitcounter = 2;
					}
					else
					{
						Mittlerefluggeschwindigkeit += Fluggeschwindigkeit;
						Mittlerefluggeschwindigkeit /= Flugzeitcounter;
						Flugzeitcounter++;
					}
					// The stored average is the straight distance from the start to the current
					// point, divided by all frames flown.
					Mittlerefluggeschwindigkeit = Flugdistanz_gesamt / Flugzeit;

					// The trajectory line is only built or extended once the object has moved, and
					// it runs from the start to the current point.
					if(Fluggeschwindigkeit > 0)
					{
						if(this.Flugbahn == null)
							 this.Flugbahn = new CGerade(Startposition, Aktuelleposition);
						else
						{
							if(tmp != null)
								this.Flugbahn.Endpunkt(Startposition, Aktuelleposition);
							else
								this.Flugbahn.Endpunkt(Aktuelleposition);
						}
					}
				}
			}
			// Shots refresh their target after every sample, before the predictions are rebuilt.
			if(this is CShot)
			{
				((CShot)this).setTarget();
			}

			setFuturePositions();
			cls_counter++;
		}


		private void setFuturePositions()
		{
			FuturePositions.Clear();
			
			// Predictions need a current point; the positions for 1 to 79 frames ahead are copied
			// because Berechneposition returns its shared buffer.
			if(Berechneposition(1) != null && Aktuelleposition != null)
			{
				CPunkt tmp;
				for(int zaehler = 1; zaehler < 80; zaehler++)
				{
					tmp = Berechneposition(zaehler);
					FuturePositions.Add(new CPunkt(tmp.x, tmp.y));
				}
			}
		}


		/// <summary>
		/// Extrapolates delta_frame frames ahead using the integer step per frame between the two
		/// newest points. E.g. a move from (100,200) to (110,204) over 2 frames gives a step of
		/// (5,2), and 3 frames ahead gives (125,210). With a single point it returns Startposition;
		/// with no gap or no speed it returns the newest point.
		/// </summary>
		public CPunkt Berechneposition(int delta_frame)
		{
			int delta_x, delta_y;

			CPunkt result = Startposition; 
			
			if(Letzteposition == null) 
				return result;

			CPunkt position_1;
			CPunkt position_2;
			if(Aktuelleposition == null)
			{
				position_1 = Startposition;
				position_2 = Letzteposition;
			}
			else
			{
				position_1 = Letzteposition;
				position_2 = Aktuelleposition;
			}

			if(letzte_Flugzeit == 0) 
				return position_2;
			if(Fluggeschwindigkeit == 0) 
				return position_2;
			
			delta_x = (position_2.x - position_1.x) / letzte_Flugzeit;
			delta_y = (position_2.y - position_1.y) / letzte_Flugzeit;

			delta_x *= delta_frame;
			delta_y *= delta_frame;
			// A total shift beyond 500 is reduced by the field size: 1024 in x, 768 in y.
			if(delta_x > 500) 
				delta_x -= 1024;
			else if(delta_x < -500) 
				delta_x += 1024; //Abweichung beim Rundlauf verhindern!!
			if(delta_y > 500)
			{
				delta_y -= 768;}
			else if(delta_y < -500)
			{
				delta_y += 768; //Abweichung beim Rundlauf verhindern!!
			}

			cls_position.x = position_2.x + delta_x;
			cls_position.y = position_2.y + delta_y;

			// Wraps the result into x 0..1023 and y 128..895; e.g. x 1020 + 15 = 1035 becomes 11.
			if(cls_position.x > 1023) cls_position.x -= 1024;
			else if(cls_position.x < 0) cls_position.x += 1024; //Abweichung beim Rundlauf verhindern!!
			if(cls_position.y > 895)
			{
				cls_position.y -= 768;}
			else if(cls_position.y < 128)
				cls_position.y += 768; //Abweichung beim Rundlauf verhindern!!

			return cls_position;
		}

		/// <summary>
		/// Does the same extrapolation but multiplies by delta_frame before dividing, so rounding
		/// does not grow with distance. E.g. a 5-unit move over 2 frames, 4 frames ahead, gives 10
		/// here and 8 in Berechneposition. With only two points it returns Startposition *
		/// Letzteposition.
		/// </summary>
		public CPunkt Berechneposition_old(int delta_frame)
		{
			int delta_x, delta_y;

			CPunkt result = Startposition; 
			
			if(Letzteposition == null) 
				return result;

			if(Aktuelleposition == null)
			{
				result = Startposition * Letzteposition; // Ziel am Rande
				return result;
			}

			if(Fluggeschwindigkeit == 0) 
				return Aktuelleposition;
			if(letzte_Flugzeit == 0) 
				return Aktuelleposition;
			
			delta_x = (Aktuelleposition.x - Letzteposition.x) * delta_frame / letzte_Flugzeit;
			delta_y = (Aktuelleposition.y - Letzteposition.y) * delta_frame / letzte_Flugzeit;
			if(delta_x > 500) 
				delta_x -= 1024;
			else if(delta_x < -500) 
				delta_x += 1024; //Abweichung beim Rundlauf verhindern!!
			if(delta_y > 500)
			{
				delta_y -= 768;}
			else if(delta_y < -500)
			{
				delta_y += 768; //Abweichung beim Rundlauf verhindern!!
			}

			cls_position.x = Aktuelleposition.x + delta_x;
			cls_position.y = Aktuelleposition.y + delta_y;

			if(cls_position.x > 1023) cls_position.x -= 1024;
			else if(cls_position.x < 0) cls_position.x += 1024; //Abweichung beim Rundlauf verhindern!!
			if(cls_position.y > 895)
			{
				cls_position.y -= 768;}
			else if(cls_position.y < 128)
				cls_position.y += 768; //Abweichung beim Rundlauf verhindern!!

			return cls_position;
		}

		/// <summary>
		/// Returns the point where Flugbahn crosses a CKreis that lies nearest the current point,
		/// or null if there is no line, the argument is not a CKreis, or nothing intersects.
		/// </summary>
		public CPunkt TrifftGebiet(object gebietObject)
		{
			CPunkt result = null;

			if(this.Flugbahn == null) return null;

			if(gebietObject is CKreis)
			{
				Kreisgebiet = gebietObject as CKreis;
				Punkteliste.Clear();
				Punkteliste = this.Flugbahn.Kreisschnittpunkt(Kreisgebiet);
				if(Punkteliste.Count > 0)
				{
					//KorrekturWert schon aufaddiert!
					result = Aktuelleposition.geringsteEntfernung(Punkteliste);
				}

			}
			return result;
		}

		/// <summary>
		/// The newest known point: the current one, else the previous one, else the start, which is
		/// null before the first sample.
		/// </summary>
		public CPunkt Position
		{
			get 
			{
				if(Aktuelleposition != null) 
					return Aktuelleposition;
				else if(Letzteposition != null) 
					return Letzteposition; 
				else
					return Startposition;
			}
		}

		public int Counter
		{
			get {return cls_counter;}
		}

		#region IComparable Member

		/// <summary>
		/// Sorts by Nummer; any other type throws ArgumentException.
		/// </summary>
		public int CompareTo(object obj)
		{
			if(obj is CFlugobject)
			{
				CFlugobject tmpdrehung = (CFlugobject)obj;
				return Nummer.CompareTo(tmpdrehung.Nummer);
			}
			else
				throw new System.ArgumentException("Objekt ist kein CFlugobject");
		}

		#endregion
	}
}

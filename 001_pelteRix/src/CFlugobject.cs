/*
 * Tracks one moving object from position reports tagged with frame numbers, and predicts where it
 * will be. The first SetPosition call fixes Startposition and the second fixes Letzteposition.
 * From the third call on, Aktuelleposition slides forward and its old value is copied into
 * Letzteposition. Each call updates speeds and the flight line, lets a shot pick its target and
 * refills FuturePositions. Coordinates wrap at 1024 in x and 768 in y, with y kept in 128..895.
 * Berechneposition returns one shared point that the next call overwrites, so callers that keep a
 * result must copy it.
 */
using System;
using System.Collections;

namespace pelteRix
{
	public class CFlugobject : IComparable
	{
		private int cls_counter;
		public int Serialnummer;
		public int Parentnummer;
		public int Nummer;
		public int AktuellerFrame;

		public CGerade Flugbahn;

		public double Flugdistanz_aktuell;
		public double Flugdistanz_gesamt;
		public double Fluggeschwindigkeit;
		public double Mittlerefluggeschwindigkeit;
		public double Flugwinkel;
		public int Flugzeit;
		public int letzte_Flugzeit;
		private int Flugzeitcounter;

		public CPunkt Aktuelleposition;
		public CPunkt Letzteposition = null;
		public CPunkt Startposition = null;
		/// <summary>
		/// Shared result object of Berechneposition and Berechneposition_new.
		/// </summary>
		private CPunkt cls_position = new CPunkt(0,0);
		private CPunkt NullPunkt = new CPunkt(0,0);

		public bool Positiongesetzt = false;

		private CKreis Kreisgebiet = new CKreis( 0, 0, 0);
		private ArrayList Punkteliste = new ArrayList();
		public int ParentInsertFrame = -1;

		/// <summary>
		/// Predicted positions for steps 1..79, with index i - 1 holding step i; empty until three
		/// reports exist.
		/// </summary>
		public ArrayList FuturePositions = new ArrayList(128);


		public CFlugobject()
		{
			return;
		}
		public void SetPosition(int x_new, int y_new, int frameNumber)
		{
			CPunkt Position_new = new CPunkt(x_new, y_new);

			if (Startposition == null)
			{
				Startposition = Position_new;
				AktuellerFrame = frameNumber;
				letzte_Flugzeit = 0;
				Flugzeit = 0;
				// wende nichts an, noch keine Bewegung !
			}
			else 
			{
				CPunkt delta;

				if (Letzteposition == null)
				{
					Letzteposition = Position_new;

					// Test, ob waagrechter/sendkrechter Umbruch
					if (Letzteposition.Entfernung_XY(Startposition) !=
						Letzteposition.Entfernung(Startposition))
					{
						delta = Letzteposition.KorrektXY(ref Startposition);
						Startposition += delta;
					}
					// Frame numbers wrap around, so a negative difference is lifted back into
					// range by adding 256.
					letzte_Flugzeit = frameNumber - AktuellerFrame;
					if (letzte_Flugzeit < 0)
						letzte_Flugzeit += 256;
					Flugzeit += letzte_Flugzeit;
					AktuellerFrame = frameNumber;

					Flugdistanz_aktuell = Letzteposition.Entfernung(Startposition);
					Flugdistanz_gesamt = Flugdistanz_aktuell;
					// Floating-point division, so a zero frame gap yields infinity or NaN instead
					// of an exception.
					Fluggeschwindigkeit = (Flugdistanz_aktuell / letzte_Flugzeit);
					Mittlerefluggeschwindigkeit = Fluggeschwindigkeit;
				}
				else if (Aktuelleposition == null)
				{
					Aktuelleposition = new CPunkt(x_new, y_new);

					// Test, ob waagrechter/sendkrechter Umbruch
					if (Aktuelleposition.Entfernung_XY(Letzteposition) != 
						Aktuelleposition.Entfernung(Letzteposition))
					{
						// Falls XY-Länge Differenz aufweist, Korrektur notwendig
						delta = Aktuelleposition.KorrektXY(ref Letzteposition);
						Letzteposition += delta;
						Startposition += delta;
					}
					letzte_Flugzeit = frameNumber - AktuellerFrame;
					if (letzte_Flugzeit < 0)
						letzte_Flugzeit += 256;
					Flugzeit += letzte_Flugzeit;
					AktuellerFrame = frameNumber;

					Flugdistanz_aktuell = Aktuelleposition.Entfernung(Letzteposition);
					Flugdistanz_gesamt += Flugdistanz_aktuell;
					Fluggeschwindigkeit = (Flugdistanz_aktuell / letzte_Flugzeit);

					Mittlerefluggeschwindigkeit = Fluggeschwindigkeit;
				}
				else
				{
					// Aktuelleposition is reused in place: its values are copied into
					// Letzteposition before the new coordinates overwrite it.
					Aktuelleposition.CopyTo(ref Letzteposition);
					Aktuelleposition.x = x_new;
					Aktuelleposition.y = y_new;

					delta = Aktuelleposition.KorrektXY(ref Letzteposition);
					if (delta != NullPunkt)
					{
						// Falls XY-Länge Differenz aufweist, wurde Grenze passiert
						Letzteposition += delta;
						Startposition += delta;
					}

					letzte_Flugzeit = frameNumber - AktuellerFrame;
					if (letzte_Flugzeit < 0)
						letzte_Flugzeit += 256;
					// A zero gap is only reported; the speed computed below then becomes infinity
					// or NaN.
					if (letzte_Flugzeit == 0)
					{
						Console.WriteLine("Flugzeit = 0");
					}

					Flugzeit += letzte_Flugzeit;
					AktuellerFrame = frameNumber;
					
					Flugdistanz_aktuell = Aktuelleposition.Entfernung(Letzteposition);
					Flugdistanz_gesamt = Aktuelleposition.Entfernung(Startposition);

					Fluggeschwindigkeit = (Flugdistanz_aktuell / letzte_Flugzeit);

					if (Flugzeitcounter == 0)
					{
						Mittlerefluggeschwindigkeit = Fluggeschwindigkeit;
						Flugzeitcounter = 2;
					}
					else
					{
						Mittlerefluggeschwindigkeit += Fluggeschwindigkeit;
						Mittlerefluggeschwindigkeit = Mittlerefluggeschwindigkeit / Flugzeitcounter;
						Flugzeitcounter++;
					}

					// The value kept is the straight distance from the start point divided by all
					// frames since the first report. For example, 60 units over 15 frames gives 4;
					// the running average just above is replaced by it.
					Mittlerefluggeschwindigkeit = Flugdistanz_gesamt / Flugzeit;
					

					// The flight line is only built or updated while the object moves. It is
					// created from the start point and the current point on the first moving
					// frame.
					if (Fluggeschwindigkeit > 0)
					{
						if (this.Flugbahn == null)
						{
							// erstmals Flugbahn berechnen
							this.Flugbahn = new CGerade(Startposition, Aktuelleposition);
						}
						else if (delta != null)
						{
							// Umbruch: beide Punkte verschoben, Fluggeschwindigkeit bleibt
							// unverändert, somit kann auch Winkel unverändert bleiben
							this.Flugbahn.Endpunkt(Startposition, Aktuelleposition);
						}
						else
						{
							// die Flugbahn unverändert, wird verlängert/gekürzt
							this.Flugbahn.Endpunkt(Aktuelleposition);
						}
					}
				}
			}
			// Shots choose their target after the new position and flight line are in place, and
			// before the predictions are refilled.
			if (this is CShot)
				((CShot) this).setTarget();

			setFuturePositions();

			cls_counter++;
		}

		private void setFuturePositions()
		{
			this.FuturePositions.Clear();
			// Nothing is cached until a current position exists. Each prediction is copied because
			// Berechneposition hands back its shared point.
			if (Berechneposition(1) != null && this.Aktuelleposition != null)
			{
				int i;
				for(i=1; i < 80; i++)
				{
					CPunkt p = Berechneposition(i);
					FuturePositions.Add(new CPunkt(p.x, p.y));
				}
			}
		}

		
		public CPunkt Berechneposition_new(int delta_frame)
		{
			int Delta_x;
			int Delta_y;
			CPunkt Position_P1 = Startposition;

			if (Letzteposition == null)
				return Position_P1;

			CPunkt Position_00;
			CPunkt Position_01;

			if (Aktuelleposition == null)
			{
				// Das Objekt hat eine Startposition, sowie eine folgende Position
				Position_00 = Startposition;
				Position_01 = Letzteposition;
			}
			else
			{
				// Das Objekt hat eine Startposition, eine Letz- sowie eine Aktuelle Position
				Position_00 = Letzteposition;
				Position_01 = Aktuelleposition;
			}

			if (letzte_Flugzeit == 0)
				return Position_01;

			if (Fluggeschwindigkeit == 0)
				return Position_01;

			// Divides before multiplying, so the per-frame movement is truncated. A 7-unit move
			// over 2 frames, projected 4 frames ahead, gives 3 * 4 = 12, where Berechneposition
			// gives 14.
			Delta_x = (Position_01.x - Position_00.x) / letzte_Flugzeit;
			Delta_y = (Position_01.y - Position_00.y) / letzte_Flugzeit;

			Delta_x = Delta_x * delta_frame;
			Delta_y = Delta_y * delta_frame;

			// A step of more than 500 units is taken as crossing the edge, and it is brought back
			// by one screen width or height.
			if (Delta_x > 500)
				Delta_x -= 1024;
			else if (Delta_x < -500)
				Delta_x += 1024;

			if (Delta_y > 500)
				Delta_y -= 768;
			else if (Delta_y < -500)
				Delta_y += 768;

			cls_position.x = Position_01.x + Delta_x;
			cls_position.y = Position_01.y + Delta_y;

			// Umbrüche
			if (cls_position.x > 1023)
				cls_position.x -= 1024;
			else if (cls_position.x < 0)
				cls_position.x += 1024;

			// y wraps within the 768 rows from 128 to 895, and x wraps within 0..1023.
			if (cls_position.y > 895)
				cls_position.y -= 768;
			else if (cls_position.y < 128)
				cls_position.y += 768;

			return cls_position;
		}


		public CPunkt Berechneposition(int delta_frame)
		{
			int Delta_x;
			int Delta_y;

			CPunkt Position_P1 = Startposition;

			if (Letzteposition == null)
				return Position_P1;
			else if (Aktuelleposition == null)
			{
				// With only two reports, the result is CPunkt's * operator applied to the first
				// two points, and it does not depend on delta_frame.
				Position_P1 = Startposition * Letzteposition;
				return Position_P1;
			}

			if (Fluggeschwindigkeit == 0)
				return Aktuelleposition;

			if (letzte_Flugzeit == 0)
				return Aktuelleposition;

			// Multiplies before dividing: a 7-unit move over 2 frames, predicted 4 frames ahead,
			// gives 7 * 4 / 2 = 14.
			Delta_x = (Aktuelleposition.x - Letzteposition.x) * delta_frame / letzte_Flugzeit;
			Delta_y = (Aktuelleposition.y - Letzteposition.y) * delta_frame / letzte_Flugzeit;

			if (Delta_x > 500)
				Delta_x -= 1024;
			else if (Delta_x < -500)
				Delta_x += 1024;

			if (Delta_y > 500)
				Delta_y -= 768;
			else if (Delta_y < -500)
				Delta_y += 768;

			// Writes into the shared cls_position, so the result returned by the previous call
			// changes too.
			cls_position.x = Aktuelleposition.x + Delta_x;
			cls_position.y = Aktuelleposition.y + Delta_y;

			// Umbrüche
			if (cls_position.x > 1023)
				cls_position.x -= 1024;
			else if (cls_position.x < 0)
				cls_position.x += 1024;

			if (cls_position.y > 895)
				cls_position.y -= 768;
			else if (cls_position.y < 128)
				cls_position.y += 768;

			return cls_position;
		}

		public CPunkt TrifftGebiet(object gebietObject)
		{
			CPunkt erg = null;

			if(this.Flugbahn == null)
				return null;

			// Only circles are handled; any other area gives null, as does a flight line that
			// misses the circle. Of the crossing points, the one nearest the current position is
			// returned.
			if (gebietObject is CKreis)
			{
				Kreisgebiet = gebietObject as CKreis;
				Punkteliste.Clear();
			
				Punkteliste = this.Flugbahn.Kreisschnittpunkt(Kreisgebiet);
				if(Punkteliste.Count > 0)
					erg = Aktuelleposition.geringsteEntfernung(Punkteliste);
			}

			return erg;
		}

		public CPunkt Position 
		{
			get
			{
				// Newest known point, or null before the first report.
				if (Aktuelleposition != null)
					return Aktuelleposition;
				else if (Letzteposition != null)
					return Letzteposition;
				else
					return Startposition;
			}
		}

		public int Counter
		{
			get
			{
				return cls_counter;
			}
		} 

		#region Interface IComparable Members

		public int CompareTo(object obj)
		{
            // Orders objects by Nummer so lists of them can be sorted; any other type throws
            // ArgumentException.
            if (obj is CFlugobject)
			{
				CFlugobject ff = (CFlugobject) obj;
				return this.Nummer.CompareTo(ff.Nummer);
			}
			else
				throw new ArgumentException("Objekt ist kein CFlugobject");
		}

		#endregion
	}
}

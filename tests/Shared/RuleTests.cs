// The rules that the jobs rest on, in-process on the program's own public classes. Compiled into
// both test projects; CTargets' state is static, so each test starts from Zustand.Leeren().
using System;
using System.Collections;
using System.Runtime.Loader;
using Xunit;

namespace pelteRix.Tests
{
	/// <summary>
	/// These tests check the byte layout of both packets: the 1026-byte frame the program receives
	/// and the 8-byte key packet it sends.
	/// </summary>
	public class PacketTests
	{
		[Fact]
		public void FramePacket_ReadsLittleEndianWordsThenFrameNumberAndPing()
		{
			byte[] daten = new byte[1026];
			// Words are read low byte first: bytes 0 and 1 give 0xE001, and bytes 2 and 3 give
			// 0x1234. vectorram keeps the raw bytes, so its second entry is 0xE0.
			daten[0] = 0x01; daten[1] = 0xE0; daten[2] = 0x34; daten[3] = 0x12;
			daten[1024] = 200; daten[1025] = 7;
			FramePacket bild = FramePacket.FromByteArray(daten);
			Assert.Equal(0xE001, bild.vectorram2[0]);
			Assert.Equal(0x1234, bild.vectorram2[1]);
			Assert.Equal(0xE0, bild.vectorram[1]);
			Assert.Equal(200, bild.frameno);
			Assert.Equal(7, bild.ping);
		}

		[Fact]
		public void KeysPacket_LeftAndRightExcludeEachOther_ClearKeeps0x40()
		{
			KeysPacket tasten = new KeysPacket();
			tasten.ping = (char)9;
			tasten.fire(true);
			tasten.thrust(true);
			tasten.left(true);
			// Right pressed after left clears left, giving 0x40 | fire 0x02 | thrust 0x04 | right
			// 0x08.
			tasten.right(true);
			Assert.Equal(0x40 | 0x02 | 0x04 | 0x08, tasten.keys);
			// Pressing left again clears right, giving 0x56. This is the key byte that follows the
			// six header letters in the serialized packet, before the ping.
			tasten.left(true);
			Assert.Equal(0x40 | 0x02 | 0x04 | 0x10, tasten.keys);
			Assert.Equal(new byte[] { (byte)'c', (byte)'t', (byte)'m', (byte)'a', (byte)'m', (byte)'e', 0x56, 9 }, tasten.ToByteArray());
			tasten.hyperspace(true);
			tasten.clear();
			Assert.Equal(0x40, tasten.keys);
		}
	}

	public class DrehungTests
	{
		[Fact]
		public void HeadingFromNoseVector_TableOrNearestAngle()
		{
			// (-1536, 0) is an exact table entry, nose on -x, heading 49. (1000, 10) matches no
			// entry and must go to the nearest heading by angle, which is 17, nose on +x.
			Assert.Equal(49, CDrehung.getDrehung(-1536, 0).Nummer);
			Assert.Equal(17, CDrehung.getDrehung(1000, 10).Nummer);
		}

		[Fact]
		public void Difference_IsFoldedIntoMinus31To32()
		{
			CDrehung zwei = CDrehung.getDrehung(152, 1528), dreiundsechzig = CDrehung.getDrehung(-296, 1504);
			CDrehung eins = CDrehung.getDrehung(0, 1536), dreiunddreissig = CDrehung.getDrehung(0, -1536);
			// (152, 1528) is heading 2 and (-296, 1504) is heading 63. 2 - 63 = -61 is folded by
			// 64 to 3, and 63 - 2 = 61 is folded to -3.
			Assert.Equal(3, zwei - dreiundsechzig);
			Assert.Equal(-3, dreiundsechzig - zwei);
			// (0, 1536) is heading 1 and (0, -1536) is heading 33. Half a turn either way gives
			// 32, never -32, so the range is -31 to 32.
			Assert.Equal(32, eins - dreiunddreissig);
			Assert.Equal(32, dreiunddreissig - eins);
		}

		[Fact]
		public void HeadingByAngle_FillsTheTableOnFirstUse()
		{
			// A fresh copy of the program, in which no other lookup has filled the table yet.
			AssemblyLoadContext kontext = new AssemblyLoadContext("frisch", true);
			Type drehung = kontext.LoadFromAssemblyPath(typeof(CDrehung).Assembly.Location).GetType("pelteRix.CDrehung");
			// The type from the fresh context is not the test's CDrehung, so the call and the
			// Nummer field go through reflection. 90 degrees at 5.625 per step is 16 steps past
			// heading 1, which gives 17.
			object erg = drehung.GetMethod("getDrehung", new[] { typeof(int) }).Invoke(null, new object[] { 90 });
			Assert.NotNull(erg);
			Assert.Equal(17, drehung.GetField("Nummer").GetValue(erg));
			kontext.Unload();
		}
	}

	public class GeometrieTests
	{
		[Fact]
		public void PunktEquals_AgreesWithTheOperator()
		{
			ArrayList punkte = new ArrayList { new CPunkt(1, 2) };
			// ArrayList.IndexOf compares with Equals. Finding a second CPunkt(1, 2) at index 0
			// shows that Equals compares coordinates, while (3, 4) must not match.
			Assert.Equal(-1, punkte.IndexOf(new CPunkt(3, 4)));
			Assert.Equal(0, punkte.IndexOf(new CPunkt(1, 2)));
		}

		[Fact]
		public void Gerade_AlongTheXAxis_AndBuiltFromPunktNew()
		{
			Gerade waagrecht = new Gerade(new Punkt(100, 300), new Punkt(400, 300));
			Assert.Equal(300, waagrecht.y(250));
			// The centre (250, 320) is 20 from the line y = 300, less than the radius 30, so the
			// result is positive.
			Assert.True(waagrecht.schneidet_Kreis(new Kreis(new Punkt(250, 320), 30)) > 0);
			Punkt schnitt = new Gerade(new Punkt(0, 0), new Punkt(10, 10)).schneidet_Gerade(waagrecht);
			Assert.Equal(300, schnitt.x_dbl, 6);
			Assert.Equal(300, schnitt.y_dbl, 6);

			Gerade diagonal = new Gerade(new Punkt_new(0, 0), new Punkt_new(10, 10));
			Assert.True(diagonal.Punkt_auf_Gerade(new Punkt(5, 5)));
			// (5, 5) lies between the end points. (20, 20) lies beyond (10, 10) on the same line,
			// so it is on its extension.
			Assert.True(diagonal.Punkt_verlaengert_Gerade(new Punkt(20, 20)));
		}

		[Fact]
		public void Gerade_AlongTheYAxis_CrossesLinesAndCircles()
		{
			Gerade senkrecht = new Gerade(new Punkt(300, 100), new Punkt(300, 400));
			Assert.Equal(300, senkrecht.x(250));
			Punkt schnitt = new Gerade(new Punkt(0, 0), new Punkt(10, 10)).schneidet_Gerade(senkrecht);
			Assert.Equal(300, schnitt.x_dbl, 6);
			Assert.Equal(300, schnitt.y_dbl, 6);
			schnitt = senkrecht.schneidet_Gerade(new Gerade(new Punkt(100, 500), new Punkt(400, 500)));
			Assert.Equal(300, schnitt.x_dbl, 6);
			Assert.Equal(500, schnitt.y_dbl, 6);
			// The centre (310, 600) is 10 from x = 300, within the radius 30, so it counts as a
			// crossing although it lies beyond the end at y 400. (350, 300) is 50 away, so the
			// result is negative.
			Assert.True(senkrecht.schneidet_Kreis(new Kreis(new Punkt(310, 600), 30)) > 0);
			Assert.True(senkrecht.schneidet_Kreis(new Kreis(new Punkt(350, 300), 30)) < 0);
		}

		[Fact]
		public void GeradeNew_AlongTheYAxis_ParallelsCrossingsCirclesAndTheSegment()
		{
			Gerade_new senkrecht = new Gerade_new(100, 200, 100, 400), zweite = new Gerade_new(300, 200, 300, 400);
			// x = 100 and x = 300 are parallel, so both overloads return null, with and without
			// the 1024 by 768 bounds.
			Assert.Null(senkrecht.schneidet_Gerade(zweite, 1024, 768));
			Assert.Null(senkrecht.schneidet_Gerade(zweite));
			Punkt_new schnitt = new Gerade_new(0, 0, 10, 10).schneidet_Gerade(senkrecht);
			Assert.Equal(100, schnitt.x_dbl, 6);
			Assert.Equal(100, schnitt.y_dbl, 6);
			Assert.True(senkrecht.schneidet_Kreis(new Kreis(new Punkt(120, 300), 30)) > 0);
			Assert.True(senkrecht.schneidet_Kreis(new Kreis(new Punkt(200, 300), 30)) < 0);
			// (100, 300) lies between y 200 and 400, and (100, 500) lies beyond the end, so only
			// the first counts as on the line.
			Assert.True(senkrecht.Punkt_auf_Gerade(new Punkt(100, 300)));
			Assert.False(senkrecht.Punkt_auf_Gerade(new Punkt(100, 500)));
		}

		[Fact]
		public void GeradeNew_LinesWithEqualInterceptMeetOnTheYAxis()
		{
			// y = 100 + 2x and y = 100 - x share their intercept, so they meet at x 0, y 100.
			Punkt_new schnitt = new Gerade_new(0, 100, 10, 120).schneidet_Gerade(new Gerade_new(0, 100, 10, 90));
			Assert.Equal(0, schnitt.x_dbl, 6);
			Assert.Equal(100, schnitt.y_dbl, 6);
		}
	}

	public class ZielDatenTests
	{
		[Fact]
		public void ShipSpeed_FrameWrap255To0_IsOneFrame()
		{
			// Frame numbers run 254, 255, 0. The step from 255 to 0 counts as one frame, so the 6
			// units x moved then give a speed of 6.
			Zustand.Schiff(500, 500, 254);
			Zustand.Schiff(500, 500, 255);
			Zustand.Schiff(506, 500, 0);
			Assert.Equal(6, TargetData.shipSpeed);
		}

		/// <summary>
		/// Hands TargetData a target seen at (x0, y0) and now at (x, y).
		/// </summary>
		static Target Ziel(int x0, int y0, int x, int y, double speed, int radius)
		{
			Target ziel = new Target();
			ziel.object_x = x;
			ziel.object_y = y;
			ziel.object_speed = speed;
			ziel.object_radius = radius;
			ziel.objectPosition_start = new Punkt(x0, y0);
			ziel.objectPosition_now = new Punkt(x, y);
			TargetData.setTargetData(ref ziel);
			return ziel;
		}

		[Fact]
		public void TargetJustRightOfNorth_GetsHeading1()
		{
			// At 1.7 degrees: the search starts two steps below, at 348.75 degrees, and must take
			// the difference the short way round.
			Zustand.Schiff(500, 500, 10);
			// From the ship at (500, 500), the target now at (503, 600) lies 3 to the right and
			// 100 up, about atan(3 / 100).
			Assert.Equal(1, Ziel(493, 590, 503, 600, 1, 8).hit_drehung_ship.Nummer);
		}

		[Fact]
		public void ShotLineThroughTheTargetCircle_IsFiledUnderKey0()
		{
			Zustand.Schiff(500, 500, 20);
			Ziel(398, 699, 400, 700, 0.5, 40);
			Assert.True(TargetData.TargetObjects.ContainsKey(0));
		}

		[Fact]
		public void TurningEitherWay_NeedsAFrameOfSlackPerStep()
		{
			// No ship heading is set, so heading n lies n + 1 steps away, folded into -32..31: the
			// rock's path west of the ship is met from headings 49-54, 14 to 9 steps to the left,
			// with 4 to 34 frames of slack.
			Zustand.Schiff(500, 500, 30);
			Ziel(299, 449, 300, 450, 3, 8);
			Assert.NotEmpty(TargetData.TargetObjects);
			// The lower bound 0 also makes the check fail when the shot would arrive after the
			// rock, since the upper bound then falls below 0.
			foreach (Target ziel in TargetData.TargetObjects.Values)
				Assert.InRange(Math.Abs(ziel.delta_Drehung), 0, ziel.asteroid_erreicht_Ziel - ziel.shot_erreicht_Ziel);
		}

		[Fact]
		public void TargetNew_RouteAlongAnAxisThroughTheShip_IsCollisionCourse()
		{
			Zustand.Schiff(500, 500, 1);
			Target_new waagrecht = new Target_new(300, 500, 1, FLUGOBJECT.Asteroid, 40);
			Target_new senkrecht = new Target_new(500, 300, 1, FLUGOBJECT.Asteroid, 40);
			for (int frame = 1; frame < 4; frame++)
			{
				// Both rocks run 6 a frame along an axis straight at (500, 500): one level on y
				// 500 and one upright on x 500.
				waagrecht.MoveTarget(294 + 6 * frame, 500, frame);
				senkrecht.MoveTarget(500, 294 + 6 * frame, frame);
			}
			Assert.True(waagrecht.CollisionCourse);
			Assert.True(senkrecht.CollisionCourse);
		}

		[Fact]
		public void Saucer_ANewSaucerCountsItsUpdatesAfresh()
		{
			Saucer untertasse = new Saucer();
			untertasse.set(300, 300, 15, 1);
			for (int frame = 2; frame < 9; frame++)
			{
				Zustand.Schiff(500, 500, frame);
				untertasse.setParameter(300 + 3 * frame, 300, (char)frame);
			}
			Assert.Equal(DIRECTION.LEFT_TO_RIGHT, untertasse.saucer_direction);
			// set with a new position starts the count again, so one update at -3 is too few and
			// the direction is UNKNOWN.
			untertasse.set(700, 400, 15, 9);
			Zustand.Schiff(500, 500, 10);
			untertasse.setParameter(697, 400, (char)10);
			Assert.Equal(DIRECTION.UNKNOWN, untertasse.saucer_direction);
		}

		[Fact]
		public void TargetNew_PathFromAbsolutePositions_SpeedOverAllFrames()
		{
			Zustand.Schiff(500, 500, 1);
			Target_new felsen = new Target_new(600, 400, 1, FLUGOBJECT.Asteroid, 40);
			felsen.MoveTarget(600, 400, 1);
			felsen.MoveTarget(606, 400, 2);
			felsen.MoveTarget(612, 400, 3);
			// Speed comes from the first and last positions over all frames: (612 - 600) / (3 - 1)
			// = 6.
			Assert.Equal(600, felsen.Flugbahn.Startposition.x);
			Assert.Equal(6, felsen.Speed, 6);
		}

		[Fact]
		public void Asteroid_DirectionIsFixedAfterMoreThanFiveUpdates()
		{
			Zustand.Schiff(500, 500, 1);
			Asteroid felsen = new Asteroid();
			felsen.set(300, 300, 1, 0, 1, 0);
			for (int frame = 2; frame < 6; frame++)
				felsen.setParameter(300 + 2 * frame, 300, (char)frame);
			// After set and four updates on y 300, the direction still has its default value. The
			// next update, at 312 on the same line, fixes LEFT_TO_RIGHT.
			Assert.Equal(default(DIRECTION), felsen.asteroid_Direction);
			felsen.setParameter(312, 300, (char)6);
			Assert.Equal(DIRECTION.LEFT_TO_RIGHT, felsen.asteroid_Direction);
		}
	}

	public class FlugobjektTests
	{
		static CFlugobject Gesehen(int x, int y, int dx, int dy, params int[] frames)
		{
			CFlugobject objekt = new CFlugobject();
			foreach (int frame in frames)
			{
				objekt.SetPosition(x, y, frame);
				x += dx;
				y += dy;
			}
			return objekt;
		}

		[Fact]
		public void Berechneposition_ExtrapolatesAndWrapsAtTheEdges()
		{
			CPunkt p = Gesehen(500, 500, 6, -3, 10, 11, 12).Berechneposition(4);
			Assert.Equal(512 + 24, p.x);
			Assert.Equal(494 - 12, p.y);
			// x runs 1000, 1010, 1020, so two frames on gives 1040, which wraps by 1024 to 16. y
			// goes from 510 to 520.
			p = Gesehen(1000, 500, 10, 5, 10, 11, 12).Berechneposition(2);
			Assert.Equal(16, p.x);
			Assert.Equal(520, p.y);
			// y runs 140, 135, 130, so two frames on gives 120. That is below 128, so 768 is added
			// to give 888.
			p = Gesehen(500, 140, 0, -5, 10, 11, 12).Berechneposition(2);
			Assert.Equal(120 + 768, p.y);
		}

		[Fact]
		public void FrameNumberWrap_255To0_IsOneFrame()
		{
			// The object is seen at frames 254, 255, 0 and x 300, 306, 312. The last flight took
			// one frame at 6, so one frame on gives 318.
			CFlugobject felsen = Gesehen(300, 300, 6, 0, 254, 255, 0);
			Assert.Equal(1, felsen.letzte_Flugzeit);
			Assert.Equal(6, felsen.Fluggeschwindigkeit);
			Assert.Equal(318, felsen.Berechneposition(1).x);
		}
	}

	public class TargetsTests
	{
		static void Felsen(int x, int y, int frame, int skala)
		{
			CTargets.setAsteroid(x, y, frame, skala, 1, 0);
			CTargets.CleanUpAsteroids(frame);
		}

		static void Schiff(int x, int y, int frame)
		{
			CTargets.setShip(x, y, 1536, 0, frame);
		}

		[Fact]
		public void RockAndShotKeepTheirSerials_OverGapsAndTheFrameWrap()
		{
			Zustand.Leeren();
			// A gap of two frames within the range (252 -> 254) and across the wrap (255 -> 1).
			int[] frames = { 249, 250, 251, 252, 254, 255, 1, 2 };
			int felsen = 0, schuss = 0, t = 0, letzter = frames[0];
			foreach (int frame in frames)
			{
				// t counts the frames really elapsed, modulo 256: 252 to 254 adds 2, and 255 to 1
				// adds (1 - 255 + 256) % 256 = 2. Rock and shot therefore keep moving 6 and 8 per
				// frame across the gaps.
				t += (frame - letzter + 256) % 256;
				letzter = frame;
				Schiff(900, 800, frame);
				Felsen(100 + 6 * t, 300, frame, 0);
				CTargets.setShot(150 + 8 * t, 500, frame, 0);
				CTargets.CleanUpShots(frame);
				Assert.Single(CTargets.Asteroids);
				Assert.Single(CTargets.Shots);
				if (felsen == 0)
				{
					felsen = ((CAsteroid)CTargets.Asteroids[0]).Serialnummer;
					schuss = ((CShot)CTargets.Shots[0]).Serialnummer;
				}
				Assert.Equal(felsen, ((CAsteroid)CTargets.Asteroids[0]).Serialnummer);
				Assert.Equal(schuss, ((CShot)CTargets.Shots[0]).Serialnummer);
			}
		}

		[Fact]
		public void SizeAndPointsComeFromTheScale()
		{
			Zustand.Leeren();
			int[] skalen = { 0, 15, 14, 3 };
			AsteroidGroesse[] groessen = { AsteroidGroesse.GROSS, AsteroidGroesse.MITTEL, AsteroidGroesse.KLEIN, AsteroidGroesse.UNKNOWN };
			int[] punkte = { 520, 250, 100, 0 };
			// Scales 0, 15 and 14 give large, medium and small, and any other scale gives UNKNOWN.
			// The fifth argument 2 gives AsteroidType.ZWEI, and the radius is the numeric value of
			// the size.
			for (int i = 0; i < 4; i++)
				CTargets.setAsteroid(100 + 200 * i, 300, 10, skalen[i], 2, i);
			for (int i = 0; i < 4; i++)
			{
				CAsteroid felsen = (CAsteroid)CTargets.Asteroids[i];
				Assert.Equal(groessen[i], felsen.groesse);
				Assert.Equal(punkte[i], felsen.Punktwert);
				Assert.Equal((int)groessen[i], felsen.Radius);
				Assert.Equal(AsteroidType.ZWEI, felsen.type);
			}
		}

		[Fact]
		public void VanishedRockPassesItsSerialToItsFragments()
		{
			Zustand.Leeren();
			for (int frame = 10; frame < 13; frame++)
				Felsen(300, 300, frame, 0);
			CAsteroid gross = (CAsteroid)CTargets.Asteroids[0];
			Assert.Equal(gross.Serialnummer, gross.Parentnummer);
			// On frame 13 the large rock is gone and two medium ones (scale 15) appear 10 to each
			// side of it. After the clean-up, both carry its serial as their parent.
			CTargets.setAsteroid(290, 300, 13, 15, 1, 0);
			CTargets.setAsteroid(310, 300, 13, 15, 1, 1);
			CTargets.CleanUpAsteroids(13);
			Assert.Equal(2, CTargets.Asteroids.Count);
			foreach (CAsteroid mittel in CTargets.Asteroids)
				Assert.Equal(gross.Serialnummer, mittel.Parentnummer);
		}

		[Fact]
		public void NewShotIsTheSaucersWhenNearerToItThanToTheShip()
		{
			Zustand.Leeren();
			for (int frame = 10; frame < 13; frame++)
			{
				Schiff(200, 200, frame);
				CTargets.setSaucer(800, 800, 15, frame);
			}
			// The ship is at (200, 200) and the saucer at (800, 800). (780, 790) is nearer the
			// saucer, and (220, 210) is nearer the ship.
			CTargets.setShot(780, 790, 13, 0);
			CTargets.setShot(220, 210, 13, 1);
			Assert.Equal(ShotType.SAUCER, ((CShot)CTargets.Shots[0]).type);
			Assert.Equal(ShotType.SHIP, ((CShot)CTargets.Shots[1]).type);
		}

		[Fact]
		public void SaucerShot_HitShipCountsDownOnALevelFlightLine()
		{
			Zustand.Leeren();
			for (int frame = 1; frame < 4; frame++)
			{
				Schiff(600, 500, frame);
				CTargets.setSaucer(480, 500, 15, frame);
			}
			int[] erwartet = { 7, 6, 5, 4 };
			for (int frame = 4; frame < 11; frame++)
			{
				Schiff(600, 500, frame);
				CTargets.setShot(500 + 8 * (frame - 4), 500, frame, 0);
				CTargets.CleanUpShots(frame);
				CShot schuss = (CShot)CTargets.Shots[0];
				Assert.Equal(ShotType.SAUCER, schuss.type);
				if (frame >= 7)
				{
					// From frame 7 the shot is at x 524, 532, 540, 548. The gap to the ship at
					// 600, less 20 and divided by 8, gives 7, 6, 5, 4, and the line stays level at
					// y 500.
					Assert.Equal(erwartet[frame - 7], schuss.HitShip);
					Assert.Equal(500, schuss.Flugbahn.Fx(700));
				}
			}
		}

		[Fact]
		public void ShipShot_TargetIsTheRockItMeetsFramesAhead()
		{
			Zustand.Leeren();
			for (int frame = 1; frame < 6; frame++)
				Felsen(301 - frame, 500, frame, 0);
			CShot schuss = new CShot();
			schuss.type = ShotType.SHIP;
			// The ship shot flies +x at 8 a frame from 108 to 140, along the rock's line at y 500,
			// and must name that rock's serial.
			for (int frame = 1; frame < 6; frame++)
				schuss.SetPosition(100 + 8 * frame, 500, frame);
			Assert.Equal(((CAsteroid)CTargets.Asteroids[0]).Serialnummer, schuss.Hit_Serialnummer);
		}

		[Fact]
		public void RockOnCourseIntoTheShip_FramesToHitAndHeading()
		{
			Zustand.Leeren();
			for (int frame = 1; frame < 6; frame++)
			{
				Schiff(512, 512, frame);
				Felsen(512, 716 - 4 * frame, frame, 0);
			}
			// Seen at y 712 down to 696, 4 a frame: the circle of ship and rock radius (20 + 40) is
			// met at y 572, and less the two radii that leaves 64, or 16 frames.
			CAsteroid felsen = (CAsteroid)CTargets.Asteroids[0];
			Assert.Equal(16, felsen.HitShip);
			Assert.Equal(1, felsen.HitDrehung.Nummer);
		}

		[Fact]
		public void HitDrehung_LeadsTheRockForAShotOfEightUnitsAFrame()
		{
			Zustand.Leeren();
			// Seen at x 203, 206, 209 (y 500): 24 frames ahead, at (281,500), the rock is 8 * 24
			// away within its radius, on heading 49 from the ship; a frame later it is on 48.
			for (int frame = 1; frame < 4; frame++)
			{
				Schiff(512, 512, frame);
				Felsen(200 + 3 * frame, 500, frame, 0);
			}
			Assert.Equal(49, ((CAsteroid)CTargets.Asteroids[0]).HitDrehung.Nummer);
		}

		[Fact]
		public void ShipMove_ThrustsOnlyFarFromTheTargetWithTheNoseTowardIt()
		{
			Zustand.Leeren();
			CPunkt mitte = new CPunkt(524, 524);
			for (int frame = 1; frame < 4; frame++)
				Schiff(124, 524, frame);
			KeysPacket tasten = new KeysPacket();
			CTargets.Ship.Move(ref tasten, mitte);
			// The ship at x 124 on heading 17 faces the middle 400 away, so the result is 0x44:
			// 0x40 with thrust 0x04.
			Assert.Equal(0x44, tasten.keys);

			tasten.clear();
			CTargets.Ship.Drehung = CDrehung.getDrehung(-1536, 0);
			CTargets.Ship.Move(ref tasten, mitte);
			Assert.Equal(0x40, tasten.keys);

			tasten.clear();
			CTargets.Ship.Drehung = CDrehung.getDrehung(1536, 0);
			// With the nose back on +x but the target only about 14 away, no thrust is given
			// either.
			CTargets.Ship.Move(ref tasten, new CPunkt(134, 534));
			Assert.Equal(0x40, tasten.keys);
		}
	}
}

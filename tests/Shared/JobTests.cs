// The jobs of the program, each run as it is joined: the built asteroid.dll started with
// 127.0.0.1, the test playing the game server. Compiled into both test projects.
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using Xunit;

namespace pelteRix.Tests
{
	/// <summary>
	/// Each test starts the program through Spiel and then plays frames to it. spiel.Bild() is used
	/// as the key byte of the program's answer to one frame, and 0x40 alone means no key pressed.
	/// </summary>
	public class JobTests
	{
		[Fact]
		public void Start_SendsKeyPacketsWithCountingPing_AndRefusesBadArguments()
		{
			using (Spiel spiel = new Spiel())
			{
				spiel.Starten("127.0.0.1");
				byte[] erstes = spiel.Empfangen();
				Assert.Equal(8, erstes.Length);
				Assert.Equal("ctmame", Encoding.ASCII.GetString(erstes, 0, 6));
				Assert.Equal(0x40, erstes[6]);
				// The ping byte must rise by one per packet. The byte cast lets the expected value
				// wrap from 255 to 0, like the packet's own byte.
				for (int i = 1; i < 20; i++)
					Assert.Equal((byte)(erstes[7] + i), spiel.Empfangen()[7]);
			}
			// Two bad calls are tried: a host that is no IP address, and one argument too many.
			// Each must end with exit code 1 and its own message.
			foreach (string[] args in new[] { new[] { "kein.host" }, new[] { "127.0.0.1", "1979" } })
			{
				using (Spiel spiel = new Spiel())
				{
					Process p = spiel.Starten(args);
					Assert.True(p.WaitForExit(30000));
					// The timed wait keeps the test bounded. The call without a timeout then also
					// waits for asynchronous output handlers to finish, so spiel.Text is complete.
					p.WaitForExit();
					Assert.Equal(1, p.ExitCode);
					Assert.Contains(args.Length == 1 ? "Ungueltige IP-Adresse: 'kein.host'" : "Aufruf: asteroid <IP-Adresse>", spiel.Text);
				}
			}
		}

		[Fact]
		public void Screen_FrameWithoutJumpIsIgnored()
		{
			using (Spiel spiel = new Spiel())
			{
				spiel.Starten("127.0.0.1");
				spiel.Felsen.Add(new[] { 524, 724, 0, 0, 0 });
				// While Gueltig is false, the program must answer all 20 frames with no key. Once
				// it is true, some key must follow within 30 frames.
				spiel.Gueltig = false;
				for (int i = 0; i < 20; i++)
					Assert.Equal(0x40, spiel.Bild());
				spiel.Gueltig = true;
				bool taste = false;
				for (int i = 0; i < 30 && !taste; i++)
					taste = spiel.Bild() != 0x40;
				Assert.True(taste);
			}
		}

		[Fact]
		public void AimAndFire_TurnsTowardTheRockAndFires_NotWithFourShotsOut()
		{
			using (Spiel spiel = new Spiel())
			{
				spiel.Starten("127.0.0.1");
				// Ship heading 17 (nose +x); the still rock lies on heading 1 (+y): 16 steps left.
				spiel.Felsen.Add(new[] { 524, 724, 0, 0, 0 });
				int[] ergebnis = spiel.DrehenBisFeuer();
				Assert.Equal(Spiel.LEFT, ergebnis[0]);
				Assert.InRange(ergebnis[1], 1, 2);

				// Four of the ship's shots on the screen: no more fire.
				spiel.Schuesse.Add(new[] { 560, 500, 0, 0 });
				spiel.Schuesse.Add(new[] { 490, 500, 0, 0 });
				spiel.Schuesse.Add(new[] { 560, 550, 0, 0 });
				spiel.Schuesse.Add(new[] { 490, 550, 0, 0 });
				// Turning goes on through spiel.Drehen, yet with four ship shots present no frame
				// of the 20 may carry fire.
				for (int i = 0; i < 20; i++)
				{
					int tasten = spiel.Bild();
					Assert.Equal(0, tasten & Spiel.FIRE);
					spiel.Drehen(tasten);
				}
			}
		}

		[Fact]
		public void Thrust_ShipFarFromTheMiddleWithItsNoseTowardIt()
		{
			using (Spiel spiel = new Spiel())
			{
				spiel.Starten("127.0.0.1");
				// Only x moves, to 124. The ship is then far from the middle with its nose on
				// heading 17 toward it, so thrust is expected within 30 frames.
				spiel.SchiffX = 124;
				bool schub = false;
				for (int i = 0; i < 30 && !schub; i++)
					schub = (spiel.Bild() & Spiel.THRUST) != 0;
				Assert.True(schub);
			}
		}

		[Fact]
		public void Hyperspace_RockWithinReachPressesHyperspaceAlone()
		{
			using (Spiel spiel = new Spiel())
			{
				spiel.Starten("127.0.0.1");
				spiel.Felsen.Add(new[] { 524, 569, 0, 0, 0 });
				int tasten = 0;
				for (int i = 0; i < 30 && (tasten & Spiel.HYPERSPACE) == 0; i++)
					tasten = spiel.Bild();
				// Only the hyperspace bit may join 0x40: no turn, thrust or fire is sent alongside
				// it.
				Assert.Equal(0x40 | Spiel.HYPERSPACE, tasten);
			}
		}

		[Fact]
		public void Hyperspace_SaucerShotStraightAtTheShip()
		{
			using (Spiel spiel = new Spiel())
			{
				spiel.Starten("127.0.0.1");
				spiel.Untertasse = new[] { 224, 524, 0, 0, 15 };
				for (int i = 0; i < 5; i++)
					spiel.Bild();
				// The saucer is seen for five frames first. Its shot then starts 20 to its right
				// and flies +x at 8 a frame.
				spiel.Schuesse.Add(new[] { 244, 524, 8, 0 });
				int tasten = 0;
				for (int i = 0; i < 40 && (tasten & Spiel.HYPERSPACE) == 0; i++)
					tasten = spiel.Bild();
				Assert.Equal(Spiel.HYPERSPACE, tasten & Spiel.HYPERSPACE);
				// The printed text arrives apart from the key packets, so it is polled for up to
				// two seconds.
				for (int i = 0; i < 100 && !spiel.Text.Contains("HYPERSPAZI"); i++)
					Thread.Sleep(20);
				Assert.Contains("HYPERSPAZI", spiel.Text);
			}
		}

		[Fact]
		public void Saucer_WithNoRockTheShipTurnsToTheSaucerAndFires()
		{
			using (Spiel spiel = new Spiel())
			{
				spiel.Starten("127.0.0.1");
				// The saucer north of the ship (heading 1), which starts on heading 17.
				spiel.Untertasse = new[] { 504, 824, 1, 0, 15 };
				Assert.InRange(spiel.DrehenBisFeuer()[1], 1, 3);
			}
		}
	}
}

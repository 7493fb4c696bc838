using Xunit;

namespace pelteRix.Tests
{
	public class HitlistTests
	{
		/// <summary>
		/// Ship on heading 17 (nose +x) at (512,512); a large rock dead ahead flying at it, 4 a
		/// frame; the saucer behind the ship, 32 turn steps away, if wanted.
		/// </summary>
		static CAsteroid Szene(int felsenX, bool untertasse)
		{
			Zustand.Leeren();
			CTargets.clearHitlist();
			for (int frame = 1; frame < 6; frame++)
			{
				CTargets.setShip(512, 512, 1536, 0, frame);
				CTargets.setAsteroid(felsenX - 4 * frame, 512, frame, 0, 1, 0);
				CTargets.CleanUpAsteroids(frame);
				if (untertasse)
					CTargets.setSaucer(212, 512, 15, frame);
			}
			CTargets.Saucer.Saucer_Present = untertasse;
			CTargets.updateHitlist();
			return (CAsteroid)CTargets.Asteroids[0];
		}

		[Fact]
		public void SaucerGoesFirstOnlyWhenItsTurnEndsBeforeTheRockArrives()
		{
			// The rock arrives in 29 frames; the turn to the saucer takes 32 * 1.5 = 48.
			CAsteroid felsen = Szene(768, true);
			Assert.Equal(29, felsen.HitShip);
			Assert.Same(felsen, CTargets.HitList[0]);
			Assert.Equal(4, CTargets.max_shots);

			// Arriving in 70 frames or more, the rock lets the saucer go first.
			Szene(936, true);
			Assert.Same(CTargets.Saucer, CTargets.HitList[0]);
		}

		[Fact]
		public void LoneLateThreatLimitsTheShotsToThree()
		{
			Szene(768, false);
			Assert.Equal(4, CTargets.max_shots);
			Szene(936, false);
			Assert.Equal(3, CTargets.max_shots);
		}
	}
}

using Xunit;

namespace pelteRix.Tests
{
	public class CollisionListTests
	{
		[Fact]
		public void Aim_ALoneRockArrivingLateGivesWayToABetterTarget()
		{
			using (Spiel spiel = new Spiel())
			{
				spiel.Starten("127.0.0.1");
				// Behind the ship (heading 49) a rock on collision course that arrives late; ahead
				// (heading 17) a rock that passes by: the ship keeps to the one ahead.
				spiel.Felsen.Add(new[] { 124, 524, 2, 0, 0 });
				spiel.Felsen.Add(new[] { 724, 524, 0, 1, 0 });
				bool feuer = false;
				for (int i = 0; i < 30; i++)
				{
					int tasten = spiel.Bild();
					feuer |= (tasten & Spiel.FIRE) != 0;
					spiel.Drehen(tasten);
					Assert.InRange(spiel.Kurs, 13, 18);
				}
				Assert.True(feuer);
			}
		}
	}
}

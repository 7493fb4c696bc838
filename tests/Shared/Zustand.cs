namespace pelteRix.Tests
{
	/// <summary>
	/// Empties CTargets' static state, which each frame of a Player builds on.
	/// </summary>
	public static class Zustand
	{
		public static void Leeren()
		{
			CTargets.Asteroids.Clear();
			CTargets.AsteroidsHash.Clear();
			CTargets.Shots.Clear();
			CTargets.ShotsHash.Clear();
			CTargets.Saucer = new CSaucer();
			CTargets.Ship = new CShip();
			CTargets.hitSerialnummer = 0;
		}
	}
}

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

		/// <summary>
		/// Lets TargetData fill its turn table (its getter does so once) and puts the ship at (x, y)
		/// in the given frame, which also empties the frame's targets.
		/// </summary>
		public static void Schiff(int x, int y, int frame)
		{
			_ = TargetData.DrehungHash;
			TargetData.setShipPosition(x, y, (char)frame);
		}
	}
}

using System;

namespace mastermind.core.util
{
	/// <summary>
	/// The battle simulation's one random sequence: setting Seed restarts it, so a recorded seed
	/// replays the same draws.
	/// </summary>
	public static class BattleSimRandomUtil
	{
		private static readonly object _lock = new object();
		private static int _seed;
		private static Random _random = new Random(0);

		public static int Seed
		{
			get { return _seed; }
			set
			{
				lock (_lock)
				{
					_seed = value;
					_random = new Random(value);
				}
			}
		}

		public static int GetNewSeed()
		{
			return Random.Shared.Next();
		}

		/// <summary>
		/// From 0 up to, not including, 1.
		/// </summary>
		public static float NextFloat()
		{
			lock (_lock)
			{
				return _random.Next(1 << 24) / (float)(1 << 24);
			}
		}

		public static float NextFloatRange(float min, float max)
		{
			return min + NextFloat() * (max - min);
		}

		/// <summary>
		/// A uniform point on the ground plane within radius of the origin.
		/// </summary>
		public static MMVector3 RandomPointInCircle(float radius)
		{
			double angle = NextFloat() * 2 * Math.PI;
			double distance = radius * Math.Sqrt(NextFloat());
			return new MMVector3((float)(distance * Math.Cos(angle)), 0f, (float)(distance * Math.Sin(angle)));
		}
	}
}

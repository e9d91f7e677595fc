namespace Randoms
{
	/// <summary>
	/// A seeded random source, so that a battle replays the same with the same seeds.
	/// </summary>
	public abstract class RandomBase
	{
		/// <summary>The next 32 random bits.</summary>
		public abstract uint NextUInt32();

		/// <summary>An int in [min, max); min when the range is empty.</summary>
		public int NextInt32(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return min + (int)(NextUInt32() % (uint)(max - min));
		}

		/// <summary>A float in [min, max).</summary>
		public float NextFloat(float min, float max)
		{
			return min + (max - min) * (float)(NextUInt32() / 4294967296.0);
		}
	}
}

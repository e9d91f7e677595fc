namespace Randoms
{
	/// <summary>
	/// Marsaglia's xorshift128 generator.
	/// </summary>
	public class Xorshift : RandomBase
	{
		uint x = 123456789;
		uint y = 362436069;
		uint z = 521288629;
		uint w = 88675123;

		public Xorshift()
		{
		}

		public Xorshift(int seed)
		{
			// The seed replaces the last word; a zero state is avoided by keeping w non-zero.
			w ^= (uint)seed;
			if (x == 0 && y == 0 && z == 0 && w == 0) w = 1;
		}

		public override uint NextUInt32()
		{
			uint t = x ^ (x << 11);
			x = y;
			y = z;
			z = w;
			w = (w ^ (w >> 19)) ^ (t ^ (t >> 8));
			return w;
		}
	}
}

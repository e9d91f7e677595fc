/*
 * A xorshift128 generator: each NextUInt32 shifts the four state words along and returns the new
 * w.
 */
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
			// Only w takes the seed, so seed 0 gives the unseeded sequence.
			w ^= (uint)seed;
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

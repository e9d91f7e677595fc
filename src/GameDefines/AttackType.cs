/*
 * Integer codes for attack kinds, numbered 0 through 3, with NORMAL as zero.
 */
namespace GameDefines {
	public static class AttackType {
		public const int NORMAL = 0;
		public const int ATK = 1;
		public const int MAT = 2;
		public const int Passive = 3;
	}
}

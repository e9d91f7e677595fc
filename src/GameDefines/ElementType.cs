/*
 * Integer constants for six element kinds numbered 1 to 6; Max is 7, one past Dark.
 */
namespace GameDefines {
	public static class ElementType {
		public const int Normal = 1;
		public const int Fire = 2;
		public const int Water = 3;
		public const int Wood = 4;
		public const int Light = 5;
		public const int Dark = 6;
		public const int Max = 7;
	}
}

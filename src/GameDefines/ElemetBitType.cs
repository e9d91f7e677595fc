/*
 * Defines the five element bit flags and maps a combined mask to a list of ElementType values.
 */
using System.Collections.Generic;

namespace GameDefines
{
	/// <summary>
	/// バトルで使うビット
	/// </summary>
	public static class ElemetBitType
	{
		public const int Fire = 1; // 火
		public const int Water = 2; // 水
		public const int Wood = 4; // 木
		public const int Light = 8; // 光
		public const int Dark = 16; // 闇

		/// <summary>
		/// BIT値を属性リストにして戻す
		/// </summary>
		/// <param name="bit"></param>
		public static List<int> ToElementList(int bit)
		{
			// Each set flag adds its element in the fixed order Fire, Water, Wood, Light, Dark;
			// for example 5 (1 OR 4) gives Fire and Wood, 0 gives an empty list, and bits above 16
			// are ignored.
			var list = new List<int>();

			if ((bit & Fire) != 0)
			{
				list.Add(GameDefines.ElementType.Fire);
			}
			if ((bit & Water) != 0)
			{
				list.Add(GameDefines.ElementType.Water);
			}
			if ((bit & Wood) != 0)
			{
				list.Add(GameDefines.ElementType.Wood);
			}
			if ((bit & Light) != 0)
			{
				list.Add(GameDefines.ElementType.Light);
			}
			if ((bit & Dark) != 0)
			{
				list.Add(GameDefines.ElementType.Dark);
			}

			return list;
		}
	}
}

/*
 * Shop placement codes: 0 is None, and the values 2 and 3 are not used here.
 */
using UnityEngine;

public static class ItemShopPlaceType {
	public const int None = 0;
	public const int Normal = 1;
	public const int Arena = 4;
	public const int Crystal = 5;
}

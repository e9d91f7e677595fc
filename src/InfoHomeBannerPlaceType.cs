/*
 * Banner placement codes, where 0 means none and HomeFooter is set apart at 101.
 */
using UnityEngine;

public static class InfoHomeBannerPlaceType {
	public const int None = 0;
	public const int Home = 1;
	public const int Shop = 2;
	public const int Study = 3;
	public const int HomeFooter = 101;
}

/*
 * Footer tab codes numbered from 0, plus NoChange at -1, which no tab uses.
 */
using UnityEngine;

public static class FooterType {
	public const int NoChange = -1;
	public const int Home = 0;
	public const int Unit = 1;
	public const int Compose = 2;
	public const int Shop = 3;
	public const int Gacha = 4;
	public const int Other = 5;
	public const int Quest = 6;
}

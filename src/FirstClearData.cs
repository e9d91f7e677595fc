/*
 * Holds a player level and a dungeon id, both defaulting to -1.
 */
using UnityEngine;

public class FirstClearData
{
	public int prevUserLv		= -1;
	public int clearDungeonId	= -1;

	public FirstClearData()
	{
	}

	public FirstClearData(int lv, int id)
	{
		this.prevUserLv		= lv;
		this.clearDungeonId	= id;
	}
}

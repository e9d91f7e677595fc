/*
 * Read-only view of a unit: name, level, experience, rarity, element, seven base stats with
 * matching add values, three skill lists, sprite atlases and its master record.
 */
using System.Collections.Generic;

public interface InterfaceModel
{
	string name { get; }
	int powerUpCount { get; }
	List<MasterSkillModel> validSkills { get; }
	List<MasterSkillModel> validDupSkills { get; }
	List<MasterSkillModel> addSkills { get; }
	int hp { get; }
	int mp { get; }
	int atk { get; }
	int def { get; }
	int spd { get; }
	int mat { get; }
	int mdf { get; }
	int lv { get; }
	int maxLv { get; }
	int exp { get; }
	int rare { get; }
	int favorite { get; }
	int element { get; }
	string unitFullSpriteName { get; }
	INGUIAtlas uiUnitAtlas { get; }
	INGUIAtlas uiUnitAtlasFull { get; }
	MasterUnitModel masterUnit { get; }
	/// <summary>
	/// Each add property pairs with the base stat of the same name above, and totalPlus follows
	/// them as a single int.
	/// </summary>
	int addHp { get; }
	int addMp { get; }
	int addAtk { get; }
	int addDef { get; }
	int addSpd { get; }
	int addMat { get; }
	int addMdf { get; }
	int totalPlus { get; }
}

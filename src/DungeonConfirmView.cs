/*
 * Holds the scene references that the dungeon confirm window writes to.
 */
using UnityEngine;

public class DungeonConfirmView : MonoBehaviour
{
	public UILabel windowLabel;
	public GameObject helperInfo;
	public GameObject helprerPosObj;
	public GameObject statusPosObj;
}

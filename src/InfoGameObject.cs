/*
 * Component carrying one flag, possibleDelete, false unless set otherwise.
 */
using UnityEngine;

public class InfoGameObject : MonoBehaviour
{
	public bool possibleDelete = false;
}

/*
 * Holds the inspector references that ComposeInfoAction writes to. On Awake it shifts every
 * sibling row of the first status row 6 units left, except the child named "StTypeAll".
 */
using UnityEngine;

public class ComposeInfoView : MonoBehaviour
{
	public GameObject unitPos;

	public UIGrid grid;
	public BottomDetailWindow bottomDetail;

	#region info
	[System.Serializable]
	public class Info
	{
		public UILabel nextExpLv;
		public UILabel needExpValue;
		public UISlider nowExpSlider;
		public UISlider afterExpSlider;
		public UILabel powValue;
		public UILabel maxLevel;
	}
	public Info info;
	#endregion info

	public UnitStatusValueView[] unitStatus;
	public UnitAttackIcon unitAttackIcon;

	private void Awake()
	{
		// Requires unitStatus[0].afterLabel to have a grandparent; the shift is applied again each
		// time Awake runs.
		if (this.unitStatus.Length > 0) {
			var parentPos = this.unitStatus [0].afterLabel.transform.parent.parent;
			var max = parentPos.childCount;
			for (var i = 0; i < max; ++i) {
				var child = parentPos.GetChild (i);
				if (child.name.Equals ("StTypeAll")) {
					continue;
				}
				var pos = child.localPosition;
				child.localPosition = new Vector3 (pos.x-6.0f, pos.y, pos.z);
			}
		}
	}
}

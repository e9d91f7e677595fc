using UnityEngine;

/// <summary>
/// Project helpers over NGUI's UIScrollView.
/// </summary>
public static class UIScrollViewCustom
{
	/// <summary>
	/// Scrolls so that target sits at ratio of the view's height from its top (0.5: the middle),
	/// by moving the clipped region of the view's panel onto it.
	/// </summary>
	public static void SetCenterTarget(UIScrollView scrollView, Transform target, float ratio)
	{
		if (scrollView == null || target == null)
		{
			return;
		}
		UIPanel panel = scrollView.GetComponent<UIPanel>();
		if (panel == null)
		{
			return;
		}
		Vector3 local = panel.transform.InverseTransformPoint(target.position);
		Vector4 region = panel.baseClipRegion;
		panel.baseClipRegion = new Vector4(region.x, local.y + (ratio - 0.5f) * region.w, region.z, region.w);
	}
}

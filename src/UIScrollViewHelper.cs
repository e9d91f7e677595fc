using UnityEngine;

/// <summary>
/// Sits on a scroll view's grid and puts its rows back in order after rows were added or
/// removed while scrolling.
/// </summary>
public class UIScrollViewHelper : MonoBehaviour
{
	public void SortBasedOnScrollMovement()
	{
		UIGrid grid = GetComponent<UIGrid>();
		if (grid != null)
		{
			grid.Reposition();
		}
	}
}

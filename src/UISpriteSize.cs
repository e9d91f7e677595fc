using UnityEngine;

/// <summary>
/// Sizes a sprite (a window or a balloon) to a label's printed size plus a margin.
/// </summary>
public class UISpriteSize : MonoBehaviour
{
	[SerializeField]
	private UISprite sprite;
	[SerializeField]
	private UILabel label;
	[SerializeField]
	private int marginWidth = 0;
	[SerializeField]
	private int marginHeight = 0;

	public void SetFit()
	{
		if (sprite == null || label == null)
		{
			return;
		}
		sprite.width = Mathf.CeilToInt(label.localSize.x) + marginWidth;
		sprite.height = Mathf.CeilToInt(label.localSize.y) + marginHeight;
	}
}

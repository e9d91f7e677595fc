using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flip-book animation of a UISprite through its atlas's numbered sprites (prefix + number), at
/// framesPerSecond; at the end it calls callback and, with endDelete, removes its object.
/// </summary>
public class UISpriteAnimationCustom : MonoBehaviour
{
	public int framesPerSecond = 30;
	public bool loop = true;
	/// <summary>Each frame takes its sprite's own size.</summary>
	public bool snap = true;
	public bool endDelete = false;
	public GameCore.Callback callback;

	private List<string> frames = new List<string>();
	private UISprite sprite;
	private int index;
	private float elapsed;
	private bool isPlaying;

	/// <summary>
	/// Takes the atlas's sprites named prefix + a number as the frames, in number order; a name
	/// whose rest is not a number throws.
	/// </summary>
	public void CastNumber(string prefix)
	{
		sprite = GetComponent<UISprite>();
		frames.Clear();
		var numbered = new List<KeyValuePair<int, string>>();
		if (sprite != null && sprite.atlas != null)
		{
			foreach (UISpriteData data in sprite.atlas.spriteList)
			{
				if (data.name.StartsWith(prefix))
				{
					numbered.Add(new KeyValuePair<int, string>(int.Parse(data.name.Substring(prefix.Length)), data.name));
				}
			}
		}
		numbered.Sort((a, b) => a.Key - b.Key);
		foreach (var pair in numbered)
		{
			frames.Add(pair.Value);
		}
	}

	public void Play()
	{
		sprite = GetComponent<UISprite>();
		index = 0;
		elapsed = 0f;
		isPlaying = true;
		ShowFrame();
	}

	private void Update()
	{
		if (!isPlaying || framesPerSecond <= 0)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float frameTime = 1f / framesPerSecond;
		while (isPlaying && elapsed >= frameTime)
		{
			elapsed -= frameTime;
			index++;
			if (index >= frames.Count)
			{
				if (loop && frames.Count > 0)
				{
					index = 0;
				}
				else
				{
					End();
					return;
				}
			}
			ShowFrame();
		}
	}

	private void ShowFrame()
	{
		if (sprite == null || index >= frames.Count)
		{
			return;
		}
		sprite.spriteName = frames[index];
		if (snap)
		{
			sprite.MakePixelPerfect();
		}
	}

	private void End()
	{
		isPlaying = false;
		if (callback != null)
		{
			callback();
		}
		if (endDelete)
		{
			Destroy(gameObject);
		}
	}
}

/*
 * Debug atlas browser that lets the user step through downloadable asset keys and the sprite names
 * inside each atlas, showing the chosen sprite on a UI sprite. Start builds the asset key list
 * from the master download table, minus names matching exceptionNameList, then wires next and
 * previous buttons whose index properties wrap around. SetSprite loads the atlas named in the
 * asset field and rebuilds the sprite key list from it. It then picks the typed sprite name if
 * present, and otherwise the atlas's first sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DebugViewer : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		var dic = MasterDownloadModels.Instance.DicMasterDownload;
		assetKeyList = new List<string>(dic.Keys);
		// Drops every key that contains any listed fragment.
		assetKeyList.RemoveAll(
			x => IsExceptionName(x)
		);

		GameView.UpdateButtonAction(this.akNextBtn, delegate {
			// The index starts at -1, so the first Next press lands on entry 0.
			this.IndexAk++;
			var tempString = CustomList.GetAt(
				assetKeyList,
				IndexAk);
			if(CustomString.IsNullOrEmpty(tempString))
			{
				return;
			}
			this.assetKey.value = tempString;
			SetSprite();
		});
		GameView.UpdateButtonAction(this.akPrevBtn, delegate {
			this.IndexAk--;
			var tempString = CustomList.GetAt(
				assetKeyList,
				IndexAk);
			if(CustomString.IsNullOrEmpty(tempString))
			{
				return;
			}
			this.assetKey.value = tempString;
			SetSprite();
		});
		GameView.UpdateButtonAction(this.skNextBtn, delegate {
			this.IndexSk++;
			var tempString = CustomList.GetAt(
				spriteKeyList,
				IndexSk);
			if(CustomString.IsNullOrEmpty(tempString))
			{
				return;
			}
			this.spriteKey.value = tempString;
			SetSprite();
		});
		GameView.UpdateButtonAction(this.skPrevBtn, delegate {
			this.IndexSk--;
			var tempString = CustomList.GetAt(
				spriteKeyList,
				IndexSk);
			if(CustomString.IsNullOrEmpty(tempString))
			{
				return;
			}
			this.spriteKey.value = tempString;
			SetSprite();
		});

		GameView.UpdateButtonAction(this.spriteSetBtn, delegate {
			SetSprite();
			// IndexOf returns -1 for text not in a list. Through the IndexAk setter that wraps to
			// the last key, while indexSk is written directly and stays -1.
			this.IndexAk = assetKeyList.IndexOf(assetKey.value);
			this.indexSk = spriteKeyList.IndexOf(spriteKey.value);
		});
		GameView.UpdateButtonAction(this.spritePPBtn, delegate {
			sprite.MakePixelPerfect();
		});
		GameView.UpdateButtonAction(this.backBtn, delegate {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		});
	}

	private bool IsExceptionName(string text)
	{
		// Matching is by substring, so "se" excludes any key containing those letters anywhere,
		// e.g. "base_01".
		foreach(var temp in exceptionNameList)
		{
			if(text.Contains(temp))
			{
				return true;
			}
		}
		return false;
	}

	private void SetSprite()
	{
		nowAtlas = GameCore.instance.CreateUIAtlas(assetKey.value, false);
		if(nowAtlas == null)
		{
			return;
		}
		sprite.atlas = nowAtlas;
		var list = nowAtlas.spriteList;
		// Reading list[0] expects the atlas to hold at least one sprite; that first name is the
		// fallback when the typed name isn't found.
		var keyName = list[0].name;
		foreach(var temp in list)
		{
			if(temp.name == spriteKey.value)
			{
				keyName = temp.name;
				break;
			}
			else
			{
				continue;
			}
		}
		// Rebuilt on every load, so sprite navigation always walks the atlas shown most recently.
		spriteKeyList.Clear();
		foreach(var temp in list)
		{
			spriteKeyList.Add(temp.name);
		}

		sprite.spriteName = keyName;
		spriteKey.value = keyName;
	}

	[SerializeField]
	private UISprite sprite;
	[SerializeField]
	private GameObject backBtn;
	[SerializeField]
	private GameObject spriteSetBtn;
	[SerializeField]
	private GameObject spritePPBtn;
	[SerializeField]
	private UIInput assetKey;
	[SerializeField]
	private UIInput spriteKey;

	[SerializeField]
	private GameObject akNextBtn;
	[SerializeField]
	private GameObject akPrevBtn;

	[SerializeField]
	private GameObject skNextBtn;
	[SerializeField]
	private GameObject skPrevBtn;

	private INGUIAtlas nowAtlas;
	private List<string> assetKeyList = new List<string>();
	private List<string> spriteKeyList = new List<string>();

	private int indexAk = -1;
	private int indexSk = -1;

	/// <summary>
	/// Wraps around in both directions; with 5 keys, setting 5 gives 0 and setting -1 gives 4.
	/// </summary>
	private int IndexAk
	{
		get
		{
			return indexAk;
		}
		set
		{
			this.indexAk = value;
			if(assetKeyList.Count <= indexAk)
			{
				this.indexAk = 0;
			}
			else if(indexAk < 0)
			{
				this.indexAk = assetKeyList.Count-1;
			}
		}
	}

	/// <summary>
	/// Same wrapping as IndexAk, applied to the sprite names of the current atlas.
	/// </summary>
	private int IndexSk
	{
		get
		{
			return indexSk;
		}
		set
		{
			this.indexSk = value;
			if(spriteKeyList.Count <= indexSk)
			{
				this.indexSk = 0;
			}
			else if(indexSk < 0)
			{
				this.indexSk = spriteKeyList.Count-1;
			}
		}
	}

	/// <summary>
	/// Key fragments filtered out of the asset list in Start.
	/// </summary>
	private List<string> exceptionNameList = new List<string>
	{
		"bgm_",
		"se",
		"voice_unit_",
		"tts_",
	};
}

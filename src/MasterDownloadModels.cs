/*
 * Holds the catalogue of downloadable assets parsed from a comma-separated CRC list, keeping
 * entries in the inherited list and in a dictionary keyed by the second field. LoadCrcList reads
 * the saved list text through UniSave. If that text is empty, it falls back to the bundled
 * StreamingAssets list, records each entry's saved CRC and writes the text back to storage.
 * GetValidDownload then picks the entries whose IsNewCrc is true, and FindCategoryList caches
 * per-category subsets that are dropped whenever the list is rebuilt.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class MasterDownloadModels : BaseModels<MasterDownloadModel>
{
	protected MasterDownloadModels() { }

	protected static MasterDownloadModels instance = null;
	/// <summary>
	/// Created on first access; the protected constructor keeps callers on this shared instance.
	/// </summary>
	public static MasterDownloadModels Instance
	{
		get 
		{
			if (instance == null) 
			{
				instance = new MasterDownloadModels ();
			}
			
			return instance;
		}
	}

	protected override void ModelSetEnd ()
	{
		base.ModelSetEnd ();
		// Category lists are built from the model list, so they are dropped here and rebuilt on
		// the next lookup.
		dicCategory.Clear ();
	}

	/// <summary>
	/// アセットバンドルCRCリストセット
	/// </summary>
	/// <param name="listText">List text.</param>
	public void SetCrcList(string listText)
	{
		// Rows are split on the platform newline; blank rows, such as the one after a trailing
		// newline, are skipped below.
		string[] lines = listText.Split(new string[] { Environment.NewLine }, System.StringSplitOptions.None);
		
		list.Clear();
		dicCategory.Clear ();

		int line = 0;
		foreach (string row in lines) 
		{
			if (CustomString.IsNullOrEmpty(row))
				continue;
			
			string[] elements = row.Split(',');
			try
			{
				// A row needs at least five comma-separated fields; a shorter one throws, is
				// logged and is skipped.
				MasterDownloadModel model = new MasterDownloadModel (elements[0], elements[1], elements [2], elements [3], elements [4]);
				list.Add(model);
				CustomDictionary.AddOrReplase (dicMasterDownload, elements [1], model);
				// Counts only accepted rows, so the logged LINE is the number of rows parsed
				// before the failing one, not its position in the text.
				line++;
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + " LINE :" + line + " FILE :" + row);
			}
		}
	}


	/// <summary>
	/// Parses the same format but adds nothing to the list or dictionary; each entry only records
	/// its CRC as saved.
	/// </summary>
	public void SetInitCrcList(string listText)
	{
		string[] lines = listText.Split(new string[] { Environment.NewLine }, System.StringSplitOptions.None);
		
		
		int line = 0;
		foreach (string row in lines) 
		{
			if (CustomString.IsNullOrEmpty(row))
				continue;
			
			string[] elements = row.Split(',');
			try
			{
				MasterDownloadModel model = new MasterDownloadModel (elements[0], elements[1], elements [2], elements [3],elements [4]);
				model.SetSaveFileCRC ();
				line++;
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + " LINE :" + line + " FILE :" + row);
			}
		}
	}

	/// <summary>
	/// キャッシュに保存しているCrcListを取得
	/// </summary>
	/// <returns>True if the cached list could not be used.</returns>
	public bool LoadCrcList()
	{
		string crcListText = string.Empty;
		
		try
		{
			crcListText = LoadCRCList ();
		}
		catch(Exception e)
		{
			Debug.Log (e);
			// A failed read reports the cache as unusable without touching the current list.
			return true;
		}
		
		
		// Empty stored text still returns true even after the bundled list has been applied and
		// saved.
		if(CustomString.IsNullOrEmpty (crcListText))
		{
			
			if(File.Exists(GetStreamingPathCRCList))
			{
				crcListText = File.ReadAllText (GetStreamingPathCRCList);
				
				SetInitCrcList(crcListText);

				try 
				{
					SaveCRCList (crcListText);
				}
				catch(Exception e)
				{			
					// A failed save is only logged; the bundled CRCs were already recorded above.
					Debug.Log (e);
				}
			}

			return true;
		}
		
		// Only non-empty stored text fills the list, and only this path returns false.
		SetCrcList(crcListText);
		
		return false;
	}

	/// <summary>
	/// The storage key includes GameDefine.mode, so each mode keeps its own saved list.
	/// </summary>
	readonly string CRC_LIST_PATH = "contents/" + UnityEngine.WWW.EscapeURL(CustomString.EncryptString(GameDefine.mode + "crc_list"));

	public List<MasterDownloadModel> GetValidDownload()
	{
		// Returns a new list on each call.
		return list.FindAll(x => x.IsNewCrc());
	}

	static Predicate<MasterDownloadModel> cha;

	Dictionary<string, MasterDownloadModel> dicMasterDownload = new Dictionary<string, MasterDownloadModel>();

	public MasterDownloadModel FindByKey(string key)
	{
		MasterDownloadModel value = null;
		if (dicMasterDownload.TryGetValue (key, out value)) 
		{
			return value;
		}

		// A key that is not present gives null rather than throwing.
		return null;
	}

	Dictionary<string, List<MasterDownloadModel>> dicCategory = new Dictionary<string, List<MasterDownloadModel>>();

	public List<MasterDownloadModel> FindCategoryList(string category)
	{
		List<MasterDownloadModel> value = null; 

		if (dicCategory.TryGetValue (category, out value)) 
		{
			return value;
		}

		// The first lookup scans the list, and the result is cached even when empty. Later calls
		// return the same list instance.
		value = FindAll (x => x.category == category);

		CustomDictionary.AddOrReplase (dicCategory, category, value);

		return value;
	}

	public Dictionary<string, MasterDownloadModel> DicMasterDownload
	{
		// Exposes the live dictionary, not a copy.
		get{ return dicMasterDownload;}
	}

	public string GetStreamingPathCRC
	{
		get{ return GameCore.instance.StreamingAssetPath + "/" + GameDefine.mode + ".crc";}
	}

	public string GetStreamingPathCRCList
	{
		get{ return GameCore.instance.StreamingAssetPath + "/" + GameDefine.mode + ".list";}
	}

	public void SaveCRCList(string data)
	{
		// Save, load and delete all share CRC_LIST_PATH.
		UniSave.SaveRaw( data, CRC_LIST_PATH);
	}

	public string LoadCRCList()
	{
		return UniSave.LoadRawString (CRC_LIST_PATH);
	}

	public void DeleteCRCList()
	{
		UniSave.DeleteFile (CRC_LIST_PATH);
	}
}

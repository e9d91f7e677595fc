/*
 * Holds the table version list, decides which versions must be saved, and persists them to local
 * storage under a fixed name. Save copies only entries that pass IsSave into the nested save
 * container and writes it to a path built from the encrypted, URL-escaped name. Load reads that
 * container back and replaces the list. Both log and swallow exceptions, and Load clears the list
 * when reading fails.
 */
using System.Collections.Generic;

/// <summary>
/// テーブルバージョンリストモデル.
/// </summary>
[System.Serializable]
public class InfoTableVersionModels : BaseModels<InfoTableVersionModel>
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	protected InfoTableVersionModels() {}

	
	/// <summary>
	/// インスタンス.
	/// </summary>
	protected static InfoTableVersionModels instance = null;
	public static InfoTableVersionModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new InfoTableVersionModels();
			}
			return instance;
		}
	}

	/// <summary>
	/// テーブルバージョン一覧を全消しする.
	/// </summary>
	public void AllClear()
	{
		this.list.Clear();
	}

	/// <summary>
	/// 指定テーブルのバージョンがセーブ対象か.
	/// </summary>
	public bool IsSave(string name)
	{
		// 強制的にテーブルが更新される可能性がある場合の対応
		if (IsForceSave(name))
		{
			return true;
		}
		// IsForceSave returns false, so the result depends on the entry Find returns for this
		// name; an unknown name is never saved.
		InfoTableVersionModel version = Find(x => x.name == name);
		if (version != null && version.IsSave())
		{
			return true;
		}
		return false;		
	}

	/// <summary>
	/// テーブルバージョンを強制的にセーブする条件.
	/// </summary>
	private bool IsForceSave(string name)
	{
		return false;
	}

	/// <summary>
	/// セーブ用データ.
	/// </summary>
	[System.Serializable]
	public class InfoTableVersionModelSave
	{
		public List<InfoTableVersionModel> list;

		/// <summary>
		/// セーブ対象のバージョンのみ設定.
		/// </summary>
		public void SetData(List<InfoTableVersionModel> datas)
		{
			// Null entries and versions failing IsSave are dropped, so the saved file holds only
			// versions marked for saving.
			this.list = datas.FindAll(x => x != null && x.IsSave());
		}
	}

	/// <summary>
	/// セーブデータの名称を返します.
	/// </summary>
	public string GetName()
	{
		return  "info_table_version";
	}

	/// <summary>
	/// セーブデータまでの経路を返します.
	/// </summary>
	public string GetNameToPath()
	{
		return GetSavePath(GetName());
	}

	/// <summary>
	/// セーブデータまでの経路を返します.
	/// </summary>
	/// <param name='key'>
	/// Key.
	/// </param>
	public string GetSavePath(string key)
	{
		// The key gets an _ex suffix before encryption, and the encrypted text is URL-escaped
		// before being placed under contents/.
		return "contents/" + UnityEngine.WWW.EscapeURL(CustomString.EncryptString(key + "_ex"));
	}

	/// <summary>
	/// セーブ.
	/// </summary>
	public void Save()
	{
		try
		{
			InfoTableVersionModelSave data = new InfoTableVersionModelSave();
			data.SetData(list);

			string path = GetNameToPath();
			UniSave.Save<InfoTableVersionModelSave>(GetName(), data, path);
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.Log(e);
		}
	}
	
	/// <summary>
	/// ロード.
	/// </summary>
	public void Load()
	{
		try
		{
			string path = GetNameToPath();
			InfoTableVersionModelSave data = UniSave.Load<InfoTableVersionModelSave>(GetName(), path, new InfoTableVersionModelSave());
			
			if (data != null)
			{
				// A loaded container replaces the current list rather than merging into it, and an
				// empty saved list leaves it empty.
				this.list.Clear();
				if (!CustomList.IsEmpty(data.list))
				{
					this.list.AddRange(data.list);
				}
			}
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.Log(e);
			
			this.list.Clear();
		}	
	}

	/// <summary>
	/// 全消しして空のバージョンを追加.
	/// </summary>
	public void Reload()
	{
		AllClear();
		// After clearing, the list holds exactly one default-constructed version.
		List().Add(new InfoTableVersionModel());
	}
}

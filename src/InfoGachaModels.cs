/*
 * Serves priority-sorted views of the open gachas: regular ones, ticket ones that consume an item,
 * and all open ones. Each property builds a new filtered list on every read and sorts it highest
 * priority first.
 */
using System.Collections.Generic;

/// <summary>
/// ガチャリストモデル.
/// </summary>
public class InfoGachaModels : BaseModels<InfoGachaModel>
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	protected InfoGachaModels() {}
	
	
	/// <summary>
	/// インスタンス.
	/// </summary>
	protected static InfoGachaModels instance = null;
	public static InfoGachaModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new InfoGachaModels();
			}
			return instance;
		}
	}
	
	
	/// <summary>
	/// 優先度上位の通常ガチャ.
	/// </summary>
	public List<InfoGachaModel> TopList
	{
		get
		{
			List<InfoGachaModel> list = FindAll(x => x.IsOpen && !x.IsConsumeItem);
			// Subtracting x from y sorts in descending order, so priorities 3, 7 and 5 come out as
			// 7, 5 and 3.
			list.Sort((x, y) => y.priority - x.priority);
			return list;
		}
	}
	
	/// <summary>
	/// 優先度上位のチケットガチャ.
	/// </summary>
	public List<InfoGachaModel> TopTicketList
	{
		get
		{
			List<InfoGachaModel> list = FindAll(x => x.IsOpen && x.IsConsumeItem);
			list.Sort((x, y) => y.priority - x.priority);
			return list;
		}
	}

	/// <summary>
	/// 優先度上位の開催中のガチャ.
	/// </summary>
	public List<InfoGachaModel> OpenList
	{
		get
		{
			List<InfoGachaModel> list = FindAll(x => x.IsOpen);
			list.Sort((x, y) => y.priority - x.priority);
			return list;
		}
	}
}

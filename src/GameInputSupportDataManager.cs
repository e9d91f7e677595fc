/*
 * Keeps one persistent manager that lazily loads InputSupportData from the asset bundle registered
 * under the inputsupportdata download key. Instance creates a host GameObject on first use, and
 * Start keeps that object alive across scene loads.
 */
using UnityEngine;

/// <summary>
/// タップアニメのデータを管理するマネジャークラス
/// </summary>
/// Singletonはプロジェクトのものを使わない。
/// 1F処理落ち時にシーンロードすると、プロジェクトの
/// Singletonはロードしないので2つ存在する事になる。
public class GameInputSupportDataManager : SingletonMonoBehaviour<GameInputSupportDataManager>
{
	#region Property
	public static GameInputSupportDataManager Instance
	{
		get {
			if(SingletonMonoBehaviour<GameInputSupportDataManager>.instance == null){
				GameObject obj = new GameObject("_GameInputSupportDataManager");
				SingletonMonoBehaviour<GameInputSupportDataManager>.instance = obj.AddComponent<GameInputSupportDataManager>();
			}
			return SingletonMonoBehaviour<GameInputSupportDataManager>.instance;
		}
	}
	public InputSupportData Data {
		get{
			// If there is no download entry or the load yields nothing, Data returns null and the
			// next access calls LoadData again.
			if(null == m_data){
				this.LoadData();
			}
			return m_data;
		}
	}
	#endregion

	#region Method
	protected void Start()
	{
		//消えないように設定
		DontDestroyOnLoad(this.gameObject);
	}
	
	public void LoadData()
	{
		var dl = MasterDownloadModels.Instance.FindByKey("inputsupportdata");
		if (dl == null)
		{
			return;
		}

		// アセットバンドルを読む
		if(null == m_ab){
			m_ab = dl.LoadAssetBundle();
		}
		// データの取得
		if(null != m_ab && null == m_data){
			m_data = m_ab.LoadAsset<InputSupportData>("inputsupportdata");
		}
	}
	#endregion

	#region Variable
	private AssetBundle m_ab;
	private InputSupportData m_data;
	#endregion
}

/*
 * Checks the server for new downloadable data, then either starts a download or goes on to login.
 * GetPreCrc fetches a checksum file. An empty reply with no saved list goes straight to login.
 * Otherwise GetCrcList fetches the full list, keeps it in listCrc and works out off the main
 * thread which entries need downloading. It then either prompts through WarningDownload or clears
 * listCrc and logs in. SaveCrc persists whatever listCrc holds at the time it is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UniRx;

public class DownloadController : CommonController
{
	//ダウンロードリスト
	private string listCrc = string.Empty;

	//CRC更新
	public IEnumerator GetPreCrc()
	{
		GameCore.instance.ActiveClick(false);
		GameCore.instance.ActiveNowLoad(true);
		{//GET
			// The timestamp query makes the URL differ each second, so an HTTP cache cannot serve
			// an older copy.
			string url = GameDefine.AssetBundleUrl + GameDefine.mode +".crc" + "?d=" + DateTime.Now.ToString("yyyyMMddHHmmss");
			var www = new WWW(url);
			yield return www;
			//黒画面解除
			GameCore.instance.ActiveNowLoad(false);
			//データがが取得できない場合
			if (!string.IsNullOrEmpty(www.error))
			{
				// Input is re-enabled only on error paths. Success paths start the next coroutine
				// with input still blocked.
				GameCore.instance.ActiveClick(true);
				WarningAction.Create(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), 1000);
				yield break;
			}
			//データの反映
			{
				string preData = www.text;
				string emptyData = string.Empty;
				// An empty reply falls back to a saved list. If one loads, the download check
				// still runs; otherwise login starts without a check.
				if (emptyData == preData)
				{
					//保存済みかどうかを見る
					if (MasterDownloadModels.Instance.LoadCrcList())
					{
						//保存済みのときは、ダウンロードのCRCチェックをする
						GameCore.instance.StartCoroutine(GetCrcList());
					}
					else
					{
						//保存データがないときは何もせずに通信します
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Login());
					}
				}
				else
				{
					//サーバが用意できた場合は差分ダウンロードの判定
					GameCore.instance.StartCoroutine(GetCrcList());
				}
			}
		}//GET
	}

	//CRCリストの取得
	public IEnumerator GetCrcList()
	{
		GameCore.instance.ActiveClick(false);
		GameCore.instance.ActiveNowLoad(true);
		{//GET
			string url = GameDefine.AssetBundleUrl + GameDefine.mode +".list" + "?d=" + DateTime.Now.ToString("yyyyMMddHHmmss");
			var www = new WWW(url);
			yield return www;
			//黒画面解除
			GameCore.instance.ActiveNowLoad(false);
			//データがが取得できない場合
			if (!string.IsNullOrEmpty(www.error))
			{
				GameCore.instance.ActiveClick(true);
				WarningAction.Create(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), 1000);
				yield break;
			}
			//データの反映
			listCrc = www.text;
			//ダウンロード対象も確認する
			MasterDownloadModels.Instance.SetCrcList(listCrc);
			List<MasterDownloadModel> list = null;
			bool failed = false;
			GameCore.instance.ActiveNowLoad(true, Localization.Get("NwetworkNowLoad_NwetworkNowLoad_Label_Check"));
			// GetValidDownload runs on a worker thread and ObserveOnMainThread returns its result.
			// The loop below polls each frame until the list arrives or the error callback sets
			// failed. AddTo ties the subscription to this object's lifetime.
			Observable.Start(() => {
				return MasterDownloadModels.Instance.GetValidDownload();
			}).ObserveOnMainThread().Subscribe(x => {
				list = x;
			}, e => {
				Debug.Log(e);
				failed = true;
			}).AddTo(gameObject);
			while (list == null && !failed) yield return null;

			GameCore.instance.ActiveNowLoad(false);
			if (failed)
			{
				GameCore.instance.ActiveClick(true);
				WarningAction.Create(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), 1000);
				yield break;
			}
			if (list.Count > 0)
			{
				WarningDownload(list);
			}
			else
			{
				//ダウンロードがない場合
				listCrc = string.Empty;
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Login());
			}
		}//GET
	}

	private void WarningDownload(List<MasterDownloadModel> list)
	{
		GameCore.instance.ActiveClick(true);
		// Null entries are skipped, and the total is divided twice by 1024 for display: 3,145,728
		// plus 2,097,152 gives 5,242,880, shown as 5.0.
		ulong size = 0;
		foreach(MasterDownloadModel per in list)
		{
			if (per == null) continue;
			size += per.size;
		}
		string message = CustomString.Formats(Localization.Get("Warning_NewDownloadDetail"), size / 1024.0/1024.0);
		WarningAction.CreateFitSingle(Localization.Get("Warning_NewDownloadTitle"), message, Localization.Get("YES"), () => {
			GameCore.instance.StartCoroutine(CorBeginDownload(list));
		}, 1000);
	}

	public void SaveCrc()
	{
		// If saving throws, the stored list is deleted instead. listCrc is cleared in both cases.
		try {
			MasterDownloadModels.Instance.SaveCRCList(listCrc);
		} catch (Exception e) {
			Debug.Log(e);
			MasterDownloadModels.Instance.DeleteCRCList();
		}
		listCrc = string.Empty;
	}
	
	//ダウンロード開始
	private IEnumerator CorBeginDownload(List<MasterDownloadModel> list)
	{
		GameCore.instance.ActiveClick(false);
		//キャッシュの破棄
		SingletonMonoBehaviour<CacheTextureManager>.Instance.ForceAllClearChild();
		Resources.UnloadUnusedAssets();
		var dataPack = new UINetworkDownloadAction.UINeteworkDownloadSceneDataPack(list);
		Transition.SceneLoader.LoadScene("DownLoad", dataPack, null, true);
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_TITLE);
		GameCore.instance.ActiveClick(true);
	}

}

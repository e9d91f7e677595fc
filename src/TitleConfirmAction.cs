/*
 * Shows the start-up screen: a label fades out while all master data loads in the background, then
 * the game moves to the title. StartInit sets up the tween and starts the load one frame later.
 * StartTrasitionEnd plays the tween, and its end callback runs ExecuteEnd, which applies volumes,
 * waits, finishes loading, migrates old saves and loads the title.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class TitleConfirmAction : CommonUIAction {
	private AnimTweenAlpha	animText;
	
	[Header("ANIMATION")]
	[SerializeField] private float	animationTime = 0.5f;
	[SerializeField] private float	waitTime = 3f;

	[SerializeField] private GameObject	animObj = null;

	//必要なマスターをロードするリスト
	[SerializeField] private TextAsset	textAsset = null;
	private IEnumerator coroutineLoad = null;
	private Coroutine coroutineLoadHandle = null;

	//フォントで読み込みが必要なもの
	[SerializeField] private UILabel[] fontLabelArray = null;

	void Init() {
		animText = new AnimTweenAlpha (animObj, 0.0f, animationTime, 1.0f, 0.0f);
		// End, and through it ExecuteEnd, runs when the tween finishes.
		animText.SetCallback (new EventDelegate(End));
		//タイトルの調整
		animObj.GetComponent<UILabel>().fontSize = 34;
		//アニメーション中のラベルの調整
		UILabel tmpLabel = CustomGameObject.FindChild(animObj.gameObject, "Label").GetComponent<UILabel>();
		if (tmpLabel) {
			tmpLabel.transform.localPosition = new Vector3 (0.0f, 190, 0.0f);
			tmpLabel.fontSize = 50;
		}
	}
	void Execute() {
		animText.Play();
	}
	void End() {
		StartCoroutine(ExecuteEnd());
	}
	IEnumerator ExecuteEnd() {
		float bgmVol = UserModel.myUser.OptionBgmVol;
		float seVol = UserModel.myUser.OptionSeVol;
		float voiceVol = UserModel.myUser.OptionVoiceVol;
		float ttsVol = UserModel.myUser.OptionTTSVol;
		SoundManager.Instance.ChangeVolume(bgmVol, seVol, voiceVol, ttsVol);	// SEの音量設定を反映を反映
		yield return new WaitForSeconds(waitTime);
		// With a debugger attached the app quits here and the title is never loaded.
		if(System.Diagnostics.Debugger.IsAttached) {
			Debug.Log("終了");
			Application.Quit();			
			yield break;
		}
		// The load starts one frame after StartInit, so this is null only if that frame has not
		// come yet. In that case the reload check and the migration are skipped.
		if (coroutineLoad != null) {
			yield return coroutineLoadHandle;

			// Reloads when the load coroutine's current value reads true or the saved
			// master_reload code differs from the app version code. Saving the code limits the
			// second case to once per version: a saved 0 with code 42 reloads and stores 42.
			if(CustomIEnumrator.CurrentCast<bool>(coroutineLoad) ||
				GameSaveManager.LoadInt("master_reload", 0) != GameDefine.AppAndroidVersionCode) {
				InfoTableVersionModels.Instance.Reload();
				GameSaveManager.SaveInt("master_reload", GameDefine.AppAndroidVersionCode);
			}

			OldSaveDataLoadAndDelete();
		}
		//タイトルへ
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
	}

	protected override void StartInit() {
		base.StartInit();
		Init();
		String savePath = GameDefine.DataPath;
		// TimerFrame(1) delays the table load and the master-data coroutine by one update frame;
		// AddTo cancels it if the object is destroyed first.
		Observable.TimerFrame(1, FrameCountType.Update).Subscribe(_ => {
			InfoTableVersionModels.Instance.Load();

			coroutineLoad = GameCore.instance.LoadC<UserController>().LoadForAllMasterData(InfoTableVersionModels.Instance.List());
			coroutineLoadHandle = GameCore.instance.StartCoroutine(coroutineLoad);
		}).AddTo(gameObject);
	}

	protected override void StartTrasitionEnd() {
		base.StartTrasitionEnd();
		Execute();
	}

	void OldSaveDataLoadAndDelete() {
		// Copies the old save file into SaveData2 only when it holds entries, then clears and
		// deletes it, so the move runs once.
		String oldSavePath = Application.persistentDataPath + "/other/" + WWW.EscapeURL(CustomString.EncryptString(GameDefine.SaveKeyPrefix + ".savedata.json"));//ユーザーデータ以外もセーブするところ
		if(File.Exists(oldSavePath)) {
			var saveData1 = SaveData.GetSaveDataBase().Clone();
			if(saveData1.Count > 0) {
				SaveData2.GetSaveDataBase().Set(saveData1);
				SaveData2.Save();
			}
			SaveData.GetSaveDataBase().Clear();
			File.Delete(oldSavePath);
		}

		//戦闘外で古いデータがあった場合
		try {
			// If leftover battle data loads, SaveTry and Reset run and the file at savePathPre is
			// deleted. Any exception only leads to a second attempt to delete that file, with both
			// errors logged.
			if(GameBattle.Load()) {
				GameBattle.SaveTry();
				BaseGameBattle.Reset();
				UniSave.DeleteFile(BaseGameBattle.savePathPre);
			}
		}catch(Exception e) {
			Debug.Log(e);
			//戦闘外の古いデータでエラー
			try {
				UniSave.DeleteFile(BaseGameBattle.savePathPre);
			}catch(Exception e2) {
				Debug.Log(e2);
			}
		}
	}
}

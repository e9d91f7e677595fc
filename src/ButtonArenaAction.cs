/*
 * Makes the arena button open the arena top screen and refreshes its event marker and season
 * time-left label every second. When the arena is closed both are hidden; when it is open they
 * follow the open arena model. The refresh stops when the GameObject is destroyed.
 */
using UnityEngine;
using UniRx;

public class ButtonArenaAction : MonoBehaviour {
	[SerializeField] GameObject eventObj;
	[SerializeField] UILabel	seazonDate;
	[SerializeField] UIPanel	parentPanel;	//NGUIを使ったスクロール内、かつ親Panelがあると見えていなくてもUpdateが呼ばれてしまうので退避策としてチェック

	void Start() {
		GameView.UpdateButtonAction(this.gameObject, delegate() {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Top());
		}, 1);
		
		SetDate();
		Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(_ => SetDate() ).AddTo(this.gameObject);
	}
	
	private void SetDate() {
		if (parentPanel != null && parentPanel.alpha <= 0.0f) return;
		// When no open model is found, the marker and label keep whatever state they already had.
		bool isOpen = MasterArenaEventModels.Instance.IsArenaOpen();
		
		if (!isOpen) {
			// イベント予告時には非表示にするのではなく、マーカーを必ず消す
			if (eventObj != null) eventObj.SetActive(false);
			if (seazonDate != null) seazonDate.gameObject.SetActive(false);
			return;
		}
		
		MasterArenaEventModel m = MasterArenaEventModels.Instance.FindOpen();
		if (m != null) {
			if (eventObj != null) eventObj.SetActive(m.IsEvent);
			if (seazonDate != null) {
				seazonDate.gameObject.SetActive(true);
				seazonDate.text = m.TimeLeftText;
			}
		}
	}
}

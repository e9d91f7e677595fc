/*
 * Opens a window whose background and numbered bonus icons come from an atlas loaded by key, and
 * whose bonus labels come from numbered localization keys. Create defers Init and UpdateUI until
 * the start event. Init fills the view, and UpdateUI switches the window to a single button.
 */
using UnityEngine;

public class ServiceWindow : CommonWindowAction {

	[SerializeField]
	ServiceView serviceView = new ServiceView();

	[System.Serializable]
	public class ServiceView{
		public UISprite homeBg;
		public UISprite[] bounsIcon;
		public UILabel[] bounsLabel;
	}

	/// <summary>
	/// ウィンドウの生成
	/// </summary>
	public static ServiceWindow Create(int depth)
	{
		GameObject go = GameView.CreateObject("UI/Home/ServiceWindow", GameCore.instance.Main);
		ServiceWindow act = CustomGameObject.AddComponentSafe<ServiceWindow>(go);
		GameView.SetUIPanelDepthAll(go, depth);
		act.OnStartAct.AddListener(() => {
			act.Init();
			act.UpdateUI();
		});
		act.PlayWindow();
		return act;
	}

	/// <summary>
	/// NGボタンの文字列
	/// </summary>
	protected override string ButtonTextNG {
		get { return string.Empty; }
	}

	public override void Init ()
	{
		base.Init ();
		SetServiceWindow();
	}

	public void UpdateUI()
	{
		SingleMode();
	}

	public void SetServiceWindow(){
		string SpriteKey = "bg_weixin";
		INGUIAtlas atlas = GameCore.instance.CreateUIAtlas(SpriteKey, false);
		// If the atlas can't be created, the sprites are left as they are, but the labels below
		// are still filled.
		if(atlas != null){
			UISprite sp = serviceView.homeBg;
			if(sp != null){
				string spName = "weixin_kefu";
				sp.atlas = atlas;
				sp.spriteName = spName;
				sp.color = Color.white;
			}
			if(serviceView.bounsIcon != null){
				for(int i=0; i<serviceView.bounsIcon.Length; i++)
				{
					UISprite spicon = serviceView.bounsIcon[i];
					if(spicon != null){
						// Sprite names are numbered from 1, so index 0 gets suffix 1 and index 2
						// gets suffix 3.
						string spiconName = CustomString.Formats("weixin_present_{0}", (i +1));
						spicon.atlas = atlas;
						spicon.spriteName = spiconName;
						spicon.color = Color.white;
					}
				}
			}
		}
		if(serviceView.bounsLabel != null){
			for(int i=0;i < serviceView.bounsLabel.Length; i++){
				// Keys follow the same numbering from 1. Each label must be assigned, because only
				// the array itself is checked for null.
				string boundLabel = CustomString.Formats("ServiceWindow_Bouns{0}", i + 1);
				serviceView.bounsLabel[i].text = Localization.Get(boundLabel);
			}
		}
	}
}

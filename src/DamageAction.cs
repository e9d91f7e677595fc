/*
 * Shows one floating battle number (damage, healing, SP gain and similar) and then removes itself.
 * A caller gets an instance from Create, calls Setting to store the amount and decode the display
 * flags, then calls Play. Play runs Init, which restarts the tweens and arranges the object's
 * destruction. Init then places the popup, picks the background sprite and the scale of the
 * number, and fills one label per decimal digit. UpdateText and UpdateValue set the caption and
 * the digit colours. The flag fields are shared by all of these and are read only after Setting
 * has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バトル時の数値
/// </summary>
public class DamageAction : MonoBehaviour {

	[SerializeField] int damage;				// ダメージ
	bool isCritical = false;	// クリティカル
	bool isWeak = false;		// 属性有効
	bool isGuard = false;		// 属性耐性
	bool isHeal = false;		// HP回復
	bool isCharge = false;		// SP回復
	bool isGuts = false;		// 気合い
	bool isPlayer;		// 自分かどうか
	bool isBlock = false;		// ブロック

	/// <summary>
	/// Makes sure the "+" goes only once, on the highest visible digit. Nothing shown here resets
	/// it.
	/// </summary>
	bool isSetPlus = false;		// 文字追加したかどうか

	[SerializeField] UITweener endTween;			// 終了タイマー
	[SerializeField] UITweener[] animTweens;			// アニメーション

	bool isShowDamage = true;

	/// <summary>
	/// Starts at 1 and nothing shown here changes it, so Init takes the per-digit branch.
	/// </summary>
	int type = 1;	// 0:なし 1:数表示 2:数値表示

	[SerializeField] GameObject _num;
	private GameObject Num{
		get{
			if (_num == null)
			{
				_num = CustomGameObject.FindChild(gameObject, "Num");
			}
			return _num;
		}
	}
	[SerializeField] UILabel _textLabel;
	private UILabel Text {
		get{
			if (_textLabel == null)
			{
				_textLabel = CustomGameObject.FindChild(gameObject, "Text").GetComponent<UILabel>();
			}
			return _textLabel;
		}
	}
	[SerializeField] UILabel _value;
	private UILabel Value{
		get{
			if (_value == null)
			{
				_value = CustomGameObject.FindComponent<UILabel>(gameObject, "Value");
			}
			return _value;
		}
	}
	[SerializeField] UISprite _bgSprite;
	private UISprite Bg{
		get {
			if (_bgSprite == null)
			{
				_bgSprite = CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>();
			}
			return _bgSprite;
		}
	}
	[SerializeField] UILabel _num1Label;
	private UILabel Num1Label {
		get {
			if (_num1Label == null)
			{
				_num1Label = CustomGameObject.FindComponent<UILabel>(Num, "1");
			}
			return _num1Label;
		}
	}
	[SerializeField] UILabel _num10Label;
	private UILabel Num10Label {
		get {
			if (_num10Label == null)
			{
				_num10Label = CustomGameObject.FindComponent<UILabel>(Num, "10");
			}
			return _num10Label;
		}
	}
	[SerializeField] UILabel _num100Label;
	private UILabel Num100Label {
		get {
			if (_num100Label == null)
			{
				_num100Label = CustomGameObject.FindComponent<UILabel>(Num, "100");
			}
			return _num100Label;
		}
	}
	[SerializeField] UILabel _num1000Label;
	private UILabel Num1000Label {
		get {
			if (_num1000Label == null)
			{
				_num1000Label = CustomGameObject.FindComponent<UILabel>(Num, "1000");
			}
			return _num1000Label;
		}
	}
	[SerializeField] UILabel _num10000Label;
	private UILabel Num10000Label {
		get {
			if (_num10000Label == null)
			{
				_num10000Label = CustomGameObject.FindComponent<UILabel>(Num, "10000");
			}
			return _num10000Label;
		}
	}

	/// <summary>
	/// 背景用のスプライトキー
	/// </summary>
	/// <value>The name of the back sprite.</value>
	private string backSpriteName
	{
		get {

			// Checks run in priority order, so a critical hit that is also weak gets "d_critical".
			// An empty result makes Init hide the background by setting alpha to 0.
			if (isCritical) {
				return "d_critical";			// クリティカル背景
			}
			if (isGuard) {
				return "d_tolerance";		// 防御時背景
			}
			if (isWeak) {
				return "d_weak";				// 弱点時背景
			}
			if (isHeal || isCharge ||isGuts) {
				return "d_recovery";			// 回復時背景
			}
			//	ミスの場合（多分HP0以下の場合）表示
			if (damage < 1) {
				return "d_miss";				// ミスの時背景
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// ダメージ数表示が変化するどうか
	/// </summary>
	/// <value><c>true</c> if is num scale; otherwise, <c>false</c>.</value>
	private bool isNumScale {
		get {
			// Healing, SP charge, guts and zero or negative amounts keep the smallest scale,
			// scaleNumRates[0].
			if(isHeal || isCharge || isGuts || damage <= 0){
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Scaleが変化したダメージ数表示の倍率を計算する
	/// </summary>
	/// <value>The calc scale number.</value>
	private float calcScaleNum {
		get {
			//	ダメージ一万以上は特別な倍率へ
			if (damage >= 10000) {
				return scaleNumRates [scaleNumRates.Length - 1];
			} 
			// Exactly 1000 still counts as the lowest band here and gets 0.7.
			if (damage <= 1000) {
				return scaleNumRates [0];
			}
			// Integer division picks the band. For example 3500 / 1000 = 3 gives 1.2, and 1001
			// gives index 1, which is 0.9.
			var work = damage / 1000;
			var scale = scaleNumRates [work];

			return scale;
		}
	}


	/// <summary>
	/// ダメージ表示倍率
	/// </summary>
	private float[] scaleNumRates = new float[]{ 
		0.7f, 		//	1~999
		0.9f,
		1.05f,
		1.2f,
		1.3f,
		1.35f,
		1.4f,
		1.45f,
		1.5f,		//	9000~9999
		1.5f,		//	10000までは上限で最終倍率
		1.5f,
	};


	/// <summary>
	/// Static, so every popup shares it. With the value 1 the depths are: background 201, digits
	/// and value 202, caption 207.
	/// </summary>
	public static int depthPri = 1;			// 最大Depth処理

	/// <summary>
	/// ファクトリー.
	/// </summary>
	public static DamageAction Create(GameObject parent){
		DamageAction act = null;

		const string PREFAB_NAME = "UI/Battle/Effect/Damage";
		
		GameObject obj = GameView.CreateObject (PREFAB_NAME, parent);
		
		act = obj.GetComponent<DamageAction>();
		
		return act;
	}
	
	/// <summary>
	/// アクション開始時
	/// </summary>
	public void Play(){
		Init ();
	}

	/// <summary>
	/// セッティング.
	/// </summary>
	public void Setting(int damage, int damageShowType, bool isPlayer){
		this.damage = damage;
		// Each bit of damageShowType is one flag: 1 critical, 2 weak, 4 guard, 8 heal, 16 charge,
		// 32 guts, 64 block. Bit 128 hides the number.
		this.isCritical = CustomInt.IsOnBit (damageShowType, 1);
		this.isWeak = CustomInt.IsOnBit (damageShowType, 2);
		this.isGuard = CustomInt.IsOnBit (damageShowType, 4);
		this.isHeal = CustomInt.IsOnBit (damageShowType, 8);
		this.isCharge = CustomInt.IsOnBit (damageShowType, 16);
		this.isGuts = CustomInt.IsOnBit (damageShowType, 32);
		this.isPlayer = isPlayer;
		this.isBlock = CustomInt.IsOnBit (damageShowType, 64);
		this.isShowDamage = !CustomInt.IsOnBit (damageShowType, 128);
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Init(){

		// アニメ
		foreach (var i in animTweens) {
			// Rewinding before PlayForward lets a reused instance animate from its start again.
			i.ResetToBeginning ();
			i.PlayForward ();
		}
		
		// Destruction comes either when endTween finishes or from End, which runs on GameCore
		// after 0.8 seconds. Because End runs on GameCore, the wait keeps going even though this
		// object is the one destroyed.
		if(endTween != null){
			// タイマー終了時のイベント入れとく
			endTween.AddOnFinished(TweenEnd);
		}else{
			GameCore.instance.StartCoroutine (End ());
		}

		// Clears any digit offset from an earlier Init before the offsets below are applied.
		CustomGameObject.SetPosition (Num, 0, 0, 0);

		// Popups on the enemy side start 75 units up. The player side stays at 0.
		var work = 75f;

		if(isPlayer){
			work = 0f;
		}

		CustomGameObject.SetPosition(gameObject, 0, work ,0);

		// Only hits get a random jitter: x within ±50 and y within -10 to 50. This keeps several
		// numbers from stacking exactly on top of each other, while recovery numbers stay fixed.
		if(!isHeal && !isCharge && !isGuts){
			var pos = CustomGameObject.LocalPosition(gameObject);
			pos.x += Random.Range(-50f, 50f);
			pos.y += Random.Range(-10f, 50f);
			CustomGameObject.SetPosition(gameObject, ref pos);
		}

		// バック
		Bg.spriteName = backSpriteName;

		if (Bg.spriteName == string.Empty) {
			Bg.alpha = 0;
		} else {
			// 背景ある場合は画像の大きさを最適に
			Bg.alpha = 1;
			//	背景画像の切り抜きがあるので、スプライトデータのサイズのみに当てましょう
			Bg.MakePixelPerfect();
		}

		// value癒やす時の数値の形状倍率
		var tween2 = Num.GetComponent<TweenScale>();
		if (tween2 != null)
		{
			// Sets the end scale of the number's scale tween. For example, a 4500 hit grows to
			// 1.3, and healing uses 0.7.
			var scaleNum = scaleNumRates[0];
			if (isNumScale)
			{
				scaleNum = calcScaleNum;
			}
			tween2.to.Set(scaleNum, scaleNum, 1f);
		}

		Bg.depth = (depthPri+1)*100+1;
		Text.depth = (depthPri+1)*100+7;
		
		// ダメージ表示なし
		var dmg = damage;
		// With bit 128 set, dmg becomes 0. InitValue then hides every digit, because 0 is not
		// above checkDamage - 1 even for the ones place.
		if (!isShowDamage) dmg = 0;

		// 数表示
		if (type == 1) {

			// バリューの数値更新
			InitValue(Num10000Label, dmg, 10000);
			InitValue(Num1000Label, dmg, 1000);
			InitValue(Num100Label, dmg, 100);
			InitValue(Num10Label, dmg, 10);
			InitValue(Num1Label, dmg, 1);
			
			// テキストの更新
			UpdateText();
			
			// ダメージ数表示ポジション予備調整
			if (dmg >= 10000) {
				// Later checks overwrite earlier ones, so the lowest matching threshold wins. For
				// example, 57 ends at x -36, 4072 stays at 0 and 12345 moves to 18. These offsets
				// keep the shorter numbers centred.
				CustomGameObject.SetPosition(Num, 18, 0, 0);
			}
			if (dmg < 1000) {
				CustomGameObject.SetPosition(Num, -18, 0, 0);
			}
			if (dmg < 100) {
				CustomGameObject.SetPosition(Num, -36, 0, 0);
			}
			if (dmg < 10) {
				CustomGameObject.SetPosition(Num, -54, 0, 0);
			}
			
		// 数値
		} else if(type == 2) {

			// 数字表示は無いよ
			Num.SetActive (false);
			
			Value.depth = (depthPri+1)*100+2;
			
			Value.gameObject.SetActive (true);
			Value.text = string.Format ("{0}", dmg);
			
			UpdateValue (Value);
			
			// テキストの更新
			UpdateText();
		}

	}
	
	/// <summary>
	/// Value のデフォルトセッティング
	/// </summary>
	private void InitValue(UILabel label, int inDamage, int checkDamage){
		
		// A place is shown only when the amount reaches that place value. For 4072 the
		// ten-thousands label is hidden.
		label.gameObject.SetActive (inDamage > checkDamage - 1);
		
		if (inDamage > checkDamage - 1) {
			// Reads the field damage, not inDamage. For 4072 the places read 4, 0, 7, 2:
			// 4072/1000%10, 4072/100%10, and so on.
			label.text = ((damage / checkDamage) % 10).ToString();
			label.depth = (depthPri+1)*100+2;
			
			// Init fills the places from largest to smallest, so the "+" lands on the leading
			// digit of a heal or guts number.
			if (isHeal || isGuts) {
				if (!isSetPlus) {
					label.text = "+" + label.text;
					isSetPlus = true;
				}
			}
			
			UpdateValue(label);
		}
	}
	
	/// <summary>
	/// Text の更新
	/// </summary>
	public void UpdateText(){

		// Heal is checked first, so it always has no caption even when other bits are set. The
		// rest follow the same priority: charge, critical, guard, guts, block.
		if (isHeal) {

			Text.text = string.Empty;

		} else if (isCharge) {
			// SP gain hides the single value label and relies on the localized caption instead.
			Value.gameObject.SetActive(false);
			Text.gameObject.SetActive(true);
			var white = Color.white;
			var green = Color.green;
			var effect = new Color(0f,0.28627450979f,0.0f,1f);
			Text.gradientTop = white;
			Text.gradientBottom = green;
			Text.effectColor = effect;
			Text.text = Localization.Get("Damage_Text_Sp");
		} else if (isCritical) {
			var white = Color.white;
			var yellow = Color.yellow;
			var effect = new Color(0.28627450979f,0.28627450979f,0.0f,1f);
			Text.gradientTop = white;
			Text.gradientBottom = yellow;
			Text.effectColor = effect;
			Text.text = Localization.Get("Damage_Text_Critical");
		} else if (isGuard) {
			var white = Color.white;
			var silver = new Color(200/255f,200/255f,200/255f,1.0f);
			var effect = new Color(0.28627450979f,0.28627450979f,0.28627450979f,1f);
			Text.gradientTop = white;
			Text.gradientBottom = silver;
			Text.effectColor = effect;
			Text.text = Localization.Get("Damage_Text_Defence");
		} else if (isGuts) {
			var white = Color.white;
			var yellow = Color.yellow;
			var effect = new Color(0.28627450979f,0.28627450979f,0.0f,1f);
			Text.gradientTop = white;
			Text.gradientBottom = yellow;
			Text.effectColor = effect;
			Text.text = Localization.Get("Damage_Text_Guts");
		} else if (isBlock) {
			var white = Color.white;
			var magenta = Color.magenta;
			var effect = new Color(0.28627450979f,0.28627450979f,0.0f,1f);
			Text.gradientTop = white;
			Text.gradientBottom = magenta;
			Text.effectColor = effect;
			Text.text = Localization.Get("Damage_Text_Block");
		} else {
			Text.text = string.Empty;
		}
	}
	
	/// <summary>
	/// バリュー刷新
	/// </summary>
	public void UpdateValue(UILabel Value){
		
		// Hidden labels are left alone. A label with no heal, guts or weak flag keeps the colour
		// it already has.
		if (!Value.gameObject.activeSelf)
			return;
		
		if (isHeal || isGuts) {
			Value.color = new Color(0.5f, 1f, 0.5f);
		} else if (isWeak) {
			Value.color = new Color(1f, 0.5f, 0.5f);
		}
	}

	/// <summary>
	/// 一定時間後に削除
	/// </summary>
	/// <returns>The end.</returns>
	public IEnumerator End(){
		// Waits one frame first, then the fixed 0.8 seconds, before the popup is destroyed.
		yield return null;
		yield return new WaitForSeconds (0.8f);
		Destroy (gameObject);
	}

	/// <summary>
	/// アニメ終了
	/// </summary>
	public void TweenEnd(){
		// Unity's overloaded null check makes this skip the Destroy once the object has already
		// been destroyed.
		if (gameObject != null) {
			Destroy (gameObject);
		}
	}

}

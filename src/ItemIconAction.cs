/*
 * Drives an item-icon prefab that can show an item, unit, stone, reward or coin. It switches
 * between the icon sprite and the unit sprite and sets the frame, element, rank stars and two
 * equip plus markers. Each factory creates the prefab and calls the matching UpdateUI overload.
 * Every overload first clears masterItem, so only a non-null MasterItemModel (given directly, by
 * id, or through a UserItemModel) leaves one set. SetActionItem reads that field, so it must be
 * called after such an update.
 */
using UnityEngine;

public class ItemIconAction : MonoBehaviour {

	static GameObject originalPrefab = null;		// オリジナルプレハブ

	[SerializeField]
	View view;	// コントロール

	/// <summary>
	/// Holds the item shown by the last UpdateUI call with a non-null MasterItemModel; any other
	/// update leaves it null.
	/// </summary>
	MasterItemModel masterItem;

	[System.Serializable]
	public class View
	{
		public GameObject button = null;			// ボタン
		public UISprite icon = null;
		public UISprite element = null;
		public UISprite unit = null;
		public UISprite frame = null;
		public RankStars rankStars = null;			// ランクアイコン
		public UISprite unitFrame = null;
		
		public BoxCollider collider = null;			// コリジョン
		public GameObject selected = null;			// 選択中
		public UIDragScrollView drag = null;		// ドラッグ
		public GameObject setObj = null;
		public UILabel count = null;
		public GameObject costOverObj = null;

		public UISprite plus1 = null;
		public UISprite plus2 = null;
	}

	public static ItemIconAction Create(GameObject parent)
	{
		if(originalPrefab == null) originalPrefab = Resources.Load<GameObject>("UI/Item/ButtonItemIcon");

		GameObject go = GameView.CreateObject("UI/Item/ButtonItemIcon", parent);
		ItemIconAction act = CustomGameObject.AddComponentSafe<ItemIconAction>(go);
		act.enabled = true;
		return act;
	}
	
	public static ItemIconAction Create(GameObject parent, GameRewardModel reward, bool flgUnit = false)
	{
		ItemIconAction act = Create(parent);
		act.UpdateUI(reward, flgUnit);
		
		return act;
	}
	
	/// <summary>
	/// An unknown id gives a null item, which shows the empty slot.
	/// </summary>
	public static ItemIconAction Create(GameObject parent, int id)
	{
		ItemIconAction act = Create(parent);
		MasterItemModel item = MasterItemModel.FindId(id);
		act.UpdateUI(item);

		return act;
	}
	
	public static ItemIconAction Create(GameObject parent, MasterItemModel item)
	{
		ItemIconAction act = Create(parent);
		act.UpdateUI(item);

		return act;
	}
	
	public static ItemIconAction Create(GameObject parent, MasterUnitModel unit)
	{
		ItemIconAction act = Create(parent);
		act.UpdateUI(unit);

		return act;
	}

	public static ItemIconAction Create(GameObject parent, MasterStoneModel stone)
	{
		ItemIconAction act = Create(parent);
		act.UpdateUI(stone);

		return act;
	}
	
	public static ItemIconAction Create(GameObject parent, UserItemModel userItem)
	{
		ItemIconAction act = Create(parent);
		act.UpdateUI(userItem);

		return act;
	}

	public void SetShowSelect(bool isShow)
	{
		if(view.selected != null)
			view.selected.SetActive(isShow);
	}
	
	/// <summary>
	/// Reads activeInHierarchy, so this is false when the marker is active but a parent is hidden,
	/// and also false when no marker is assigned.
	/// </summary>
	public bool IsShowSelect()
	{
		if(view.selected != null)
			return view.selected.activeInHierarchy;
		return false;
	}
	
	public void SetShowSet(bool isShow)
	{
		if(view.setObj != null)
			view.setObj.SetActive(isShow);
	}
	
	public void UpdateUI(MasterItemModel item)
	{
		// Cleared up front so that a null item leaves no stale item for SetActionItem.
		masterItem = null;
		ShowCostOver(false);
		view.plus1.gameObject.SetActive(false);
		view.plus2.gameObject.SetActive(false);

		// A null item shows an empty slot: no icon or unit sprite, zero rank stars, the frame for
		// rarity 0, and no selection marker.
		if (item == null)
		{
			view.icon.spriteName = string.Empty;
			view.icon.gameObject.SetActive(false);
			view.unit.gameObject.SetActive(false);
			view.element.spriteName = string.Empty;
			view.rankStars.SetRankStars(0);
			view.unitFrame.gameObject.SetActive(false);
			view.selected.SetActive(false);
			if(view.count != null)	view.count.gameObject.SetActive(false);
			view.frame.spriteName = GameUIDefine.GetFrameNameForRare(0);
			return;
		}
		masterItem = item;
		view.icon.gameObject.SetActive(true);
		view.unit.gameObject.SetActive(false);
		item.ChangeSprite(view.icon);
		view.element.spriteName = item.ElementSpriteName();
		view.rankStars.SetRankStars((int)item.rare);
		view.unitFrame.gameObject.SetActive(false);
		view.frame.spriteName = GameUIDefine.GetFrameNameForRare(item.rare);

		// Equip items show two plus markers lit by extendCount: 0 lights none, 1 lights the first,
		// and 2 or more light both.
		if(item.IsEquip)
		{
			view.plus1.gameObject.SetActive(true);
			view.plus2.gameObject.SetActive(true);

			int extenCount = item.extendCount;
			view.plus1.spriteName = extenCount >= 1 ? "equip_plus_on" : "equip_plus_off";
			view.plus2.spriteName = extenCount >= 2 ? "equip_plus_on" : "equip_plus_off";
		}
	}
	
	public void UpdateUI(MasterUnitModel unit)
	{
		masterItem = null;
		ShowCostOver(false);
		// A null unit returns here, leaving the previous sprites on screen.
		if(unit == null) return;

		// スプライトを調整する
		if(view.unit != null)
		{
			view.unit.atlas = unit.unitAtlas;
			view.unit.spriteName = unit.unitSpriteKey;
			// MakePixelPerfect resizes the sprite to the native size of the new sprite.
			view.unit.MakePixelPerfect();
		}
		view.icon.gameObject.SetActive(false);
		view.unit.gameObject.SetActive(true);
		view.element.spriteName = GameUIDefine.IconElementSpriteKey(unit.element);
		view.rankStars.SetRankStars(unit.rare, unit.rareMax);
		view.unitFrame.gameObject.SetActive(true);
		view.unitFrame.spriteName = GameUIDefine.UnitElementFrameSpriteKey(unit.element);
		view.frame.spriteName = GameUIDefine.GetFrameNameForRare(unit.rare);
		view.plus1.gameObject.SetActive(false);
		view.plus2.gameObject.SetActive(false);
	}
	
	public void UpdateUI(GameRewardModel reward, bool flgUnit = false)
	{
		masterItem = null;
		ShowCostOver(false);
		// The unit sprite is used only when the reward is a unit reward and the caller asked for
		// it; otherwise even unit rewards use the icon sprite.
		if(reward.IsUnitReward && flgUnit)
		{
			reward.ChangeIconSprite2(view.unit);
			view.unit.MakePixelPerfect();
			view.icon.gameObject.SetActive(false);
			view.unit.gameObject.SetActive(true);
			view.unitFrame.gameObject.SetActive(true);
			view.unitFrame.spriteName = reward.UnitFrameName;
		}
		else
		{
			reward.ChangeIconSprite(view.icon);
			view.icon.gameObject.SetActive(true);
			view.unit.gameObject.SetActive(false);
			view.unitFrame.gameObject.SetActive(false);
		}
		// The markers are reset before the equip check so that a reused icon does not keep them
		// from an earlier reward.
		view.plus1.gameObject.SetActive(false);
		view.plus2.gameObject.SetActive(false);
		if(reward.IsEquip())
		{
			view.plus1.gameObject.SetActive(true);
			view.plus2.gameObject.SetActive(true);

			int extenCount = reward.ExtendCount();
			view.plus1.spriteName = extenCount >= 1 ? "equip_plus_on" : "equip_plus_off";
			view.plus2.spriteName = extenCount >= 2 ? "equip_plus_on" : "equip_plus_off";
		}
		view.frame.spriteName = GameUIDefine.GetFrameNameForRare(reward.Rare);
		view.rankStars.SetRankStars(reward.Rare, reward.RareMax);
		UISprite el = view.element;
		// The element sprite is optional on this path.
		if (el != null){
			el.spriteName = reward.ElementName;
		}
	}
	
	public void UpdateUI(int id)
	{
		MasterItemModel item = MasterItemModel.FindId(id);
		UpdateUI(item);
	}

	/// <summary>
	/// コインのアイテムのスプライトに変更する
	/// </summary>
	public void UpdateMoneyUI()
	{
		masterItem = null;
		MasterItemModel.ChangeSprite(view.icon, 46);
		view.rankStars.SetShowAll(false);
		view.element.spriteName = string.Empty;
		view.unitFrame.gameObject.SetActive(false);
		view.plus1.gameObject.SetActive(false);
		view.plus2.gameObject.SetActive(false);
	}

	public void UpdateUI(MasterStoneModel stone)
	{
		masterItem = null;
		// A null stone returns after clearing masterItem, leaving the previous sprites on screen.
		if(stone == null) return;

		// スプライトを調整する

		view.icon.atlas = stone.IconAtlas;
		view.icon.spriteName = stone.spriteName;
		view.rankStars.SetShowAll(false);
		view.element.spriteName = string.Empty;
		view.unitFrame.gameObject.SetActive(false);
		view.plus1.gameObject.SetActive(false);
		view.plus2.gameObject.SetActive(false);
	}
	
	public void SetFrameActive(bool active)
	{
		view.frame.gameObject.SetActive( active );
	}

	public UISprite IconFrame{ get{ return view.frame; } }
	public void UpdateUI(UserItemModel userItem)
	{
		masterItem = null;
		// A missing user item or master item shows the same empty slot as a null MasterItemModel;
		// otherwise the master item is shown and becomes masterItem.
		if(userItem == null || userItem.MasterItem == null)
		{
			view.icon.spriteName = string.Empty;
			view.icon.gameObject.SetActive(false);
			view.unit.gameObject.SetActive(false);
			view.element.spriteName = string.Empty;
			view.rankStars.SetRankStars(0);
			view.unitFrame.gameObject.SetActive(false);
			view.selected.SetActive(false);
			view.frame.spriteName = GameUIDefine.GetFrameNameForRare(0);
			if(view.count != null)	view.count.gameObject.SetActive(false);
			ShowCostOver(false);
			view.plus1.gameObject.SetActive(false);
			view.plus2.gameObject.SetActive(false);
			return;
		}
		UpdateUI(userItem.MasterItem);
	}
	
	public void SetCount(int count)
	{
		if(view.count != null)
		{
			view.count.text = CustomString.Formats("{0}", count);
			view.count.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Binds the detail action only when masterItem is set, so icons showing units, rewards, stones
	/// or coins get no action here.
	/// </summary>
	public virtual void SetActionItem()
	{
		if(masterItem != null)
		{
			EnableCollider(true);
			GameView.UpdateButtonAction(view.button, ActionItem, 1);
		}	
	}

	protected virtual void ActionItem()
	{
		if(masterItem != null)
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ItemDetailConfirm(masterItem, 1205));
	}

	/// <summary>
	/// The callback receives this icon, so one handler can serve many icons; the collider is
	/// enabled so that taps register.
	/// </summary>
	public void SetButtonAction( System.Action<ItemIconAction> action)
	{
		EnableCollider(true);
		GameView.UpdateButtonAction(view.button, () => {
			action(this);
		}, 1);
	}

	public void SetLongButtonAction( System.Action<ItemIconAction> action)
	{
		EnableCollider(true);
		// The long-press handler ignores its own argument and passes this icon instead.
		GameView.UpdateLongButtonAction(view.button, (obj) => {
			action(this);
		}, null, 1);
	}

	public void EnableCollider(bool isEnable)
	{
		if(view.collider != null)
			view.collider.enabled = isEnable;
	}

	public void EnableDrag(bool isDrag)
	{
		if(view.drag != null)
			view.drag.enabled = isDrag;
	}

	public void ShowCostOver(bool isShow){
		if(view.costOverObj != null){
			// The label text is set on each call because ShowNone blanks the same label.
			view.costOverObj.GetComponent<UILabel>().text = Localization.Get("ButtomItemIcon_CostOver_Label");
			view.costOverObj.SetActive(isShow);
		}
	}

	public void ShowNone(bool isShow){
		if(view.costOverObj != null){
			view.costOverObj.GetComponent<UILabel>().text = "";
			view.costOverObj.SetActive(isShow);
		}
	}
} 

/*
 * Popup that lists every reward day of one package. Create sets the panel depth and defers Init
 * and UpdateUI until OnStartAct. UpdateUI starts building the rows and hides the scroll view.
 * ActionOpenWindow shows the scroll view again and resets its position once the window opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinShopPackageRewardWindow : CommonWindowAction
{
	[SerializeField] private UIGrid grid;
	[SerializeField] private UIScrollView _scrollView;

	public static CoinShopPackageRewardWindow Create(int depth, MasterPackageModel package)
	{
		var obj = GameView.CreateObject("UI/CoinShop/CoinShopPackageRewardWindow", GameCore.instance.Main);
		var act = obj.AddComponentSafe<CoinShopPackageRewardWindow>();
		GameView.SetUIPanelDepthAll(obj, depth);
		act.OnStartAct.AddListener (()=>
		{
			act.Init ();
			act.UpdateUI (package);
		});

		act.PlayWindow();
		return act;
	}

	protected override string ButtonTextNG { get { return string.Empty; } }

	public void UpdateUI(MasterPackageModel package)
	{
		SetList(package);
		_scrollView.gameObject.SetActive(false);
	}

	public void SetList(MasterPackageModel package)
	{
		StartCoroutine(CorSetList(package));
	}

	private System.Collections.IEnumerator CorSetList(MasterPackageModel package)
	{
		var userPack = package.UserPackage;
		// The value stays -1 when the user does not own the package, so it acts as the no-next-day
		// marker.
		int nextReceiveDay = -1;
		if (userPack != null)
		{
			nextReceiveDay = userPack.CalcNextReceiveDay();
		}

		var list = package.GetRewardList ();
		foreach (var pack in list)
		{
			var act = CoinShopPackageRewardButtonAction.Create(grid.gameObject, pack);
			// Each new row is laid out straight away, and the yield below spreads row creation
			// over frames, one row per frame.
			grid.Reposition ();

			if (pack.dayNumber == nextReceiveDay)
			{
				act.ShowNext (true);
			}
			yield return null;
		}
	}

	public override void ActionOpenWindow()
	{
		_scrollView.gameObject.SetActive(true);
		_scrollView.ResetPosition();
	}
}

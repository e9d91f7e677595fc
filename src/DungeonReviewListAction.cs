/*
 * Shows the review world's dungeon list plus a top banner about review-count packages. The world
 * comes from the same scene data pack as the normal dungeon list, and each dungeon gets a review
 * button. The banner is set at start and again whenever the coin controller reports a completed
 * payment, so buying a package updates it in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Transition;
using UnityEngine.SceneManagement;
using UniRx;

public class DungeonReviewListAction : CommonUIAction
{
    [SerializeField] private WorldListView _view;
    [SerializeField]
    private UIButton reviewListBtn;
    [SerializeField]
    private ReviewView reviewView;

	private MasterWorldModel _masterWorld;
    private List<MasterDungeonModel> _opens;

    /// <summary>
    /// Serialized group of the two banner states: one for users without a review-count package and
    /// one for users who have one.
    /// </summary>
    [System.Serializable]
    public class ReviewView
    {
        public GameObject noBuyObj;
        public UILabel noBuyLabel;
        public GameObject buyObj;
        public UILabel buyLabel;
        public UILabel buyLabel2;
    }
 

    MasterWorldModel masterWorld { get { return _masterWorld; } }
	List<MasterDungeonModel> opens { 
		get { 
			if (_opens == null) {
				_opens = masterWorld.GetOpenDungeon ();
			}
			return _opens;
		} 
	}


	protected override void StartInit() {
		base.StartInit();
		
		// Reads the normal dungeon list's data pack type, so the caller must pass that pack to
		// open this screen.
		var pack = SceneLoader.PreviousSceneData as DungeonListAction.DungeonListSceneDataPack;
		if(pack != null)
		{
			_masterWorld = pack.MasterWorld;
		}
		
		UpdateUI ();

        // AddTo ends the subscription when this GameObject is destroyed, so the payment callback
        // never outlives the screen.
        GameCore.instance.LoadC<CoinController>().OnPayComplete.AsObservable().Subscribe(data =>
        {
            SetTop();
        }).AddTo(this.gameObject);
    }
    
    private void UpdateUI ()
	{
		SettingTitle (GetTitleName ());
		UpdateListUI ();
        SetTop();

        if (reviewListBtn != null)
        {
            GameView.UpdateButtonAction(reviewListBtn.gameObject, () => {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().ReviewQuestionList());
            });
        }
    }
	
	private void UpdateListUI ()
	{
		StartCoroutine (CorCreateList ());
	}


    private void SetTop()
    {
        // Any package value above 0 counts as owned and switches the banner to the bought state.
        bool buyUse = UserPackageModels.Instance.GetAddMaxReviewCount() > 0;
        if (reviewView.buyObj != null)
        {
            reviewView.buyObj.SetActive(buyUse);
        }
        if (reviewView.noBuyObj != null)
        {
            reviewView.noBuyObj.SetActive(!buyUse);
        }

        if (buyUse)
        {
            if (reviewView.buyLabel != null)
            {
                // Looks for a package still in its receive period that adds review count; if none
                // matches, the labels keep their previous text.
                var myPackage = UserPackageModels.Instance.Find(x => x.IsReceiveDate && x.MasterPackage.addMaxReviewCount > 0);
                if(myPackage != null)
                {
                    string endDateStr = XDate.GetTimeLeftText(myPackage.EndReceiveDateTime);
                    var applyStr = string.Format(Localization.Get("ReviewList_Balloon2_Notes2"), endDateStr);
                    reviewView.buyLabel.text = applyStr;

                    if (reviewView.buyLabel2 != null)
                    {
                        reviewView.buyLabel2.text = string.Format(Localization.Get("ReviewList_Balloon2_Label"), myPackage.MasterPackage.name);
                    }
                }
            }
        }
        else
        {
            if (reviewView.noBuyLabel != null)
            {
                // Names the first master package that adds review count; if none exists, the label
                // is left as it was.
                var targetPackage = MasterPackageModels.Instance.Find(x => x.addMaxReviewCount > 0);
                if(targetPackage != null)
                {
                    reviewView.noBuyLabel.text = string.Format(Localization.Get("ReviewList_Balloon1_Notes"), targetPackage.name);
                }
            }
        }
    }

	
	private IEnumerator CorCreateList ()
	{
		// Waits one frame, then stops if no world was passed in.
		yield return null;
		if (masterWorld == null) {
			yield break;
		}
		var detailList = masterWorld.CampaignData;
		var apRate = InfoCampaignMultiModels.Instance.GetOpenCampaignValue (InfoCampaignMultiType.ApRate, masterWorld);
		GameObject parent = _view._scrollObjects;
		foreach (MasterDungeonModel dungoen in opens) {
            // Unlike the normal list, there is no scroll reset or tutorial hook on the first
            // button.
            DungeonButtonReviewAction.Create(parent, dungoen, apRate, detailList);
			
			if (_view._grid != null) {
				_view._grid.Reposition();
			}
			yield return null;
		}
	}

	public override string GetTitleName() {
		if (masterWorld == null) {
			return string.Empty;
		}
		return masterWorld.name;
	}

	public override int GetFooterType ()
	{
		return FooterType.Quest;
	}
}

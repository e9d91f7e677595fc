/*
 * Runs a looping carousel in which a small fixed pool of slot objects shows a longer list of
 * content items and voice clips. Init fills the slots in order, then the centering callback
 * re-fills the two slots beside the centered one and plays that item's voice. Each slot's name
 * stores the content index it holds, and the callback reads it back. The arrow buttons and
 * next/prev center the slot beside the current one, wrapping at both ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class DLSlideAction : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _Resources;
	[SerializeField]
	private GameObject _BtnLeftArrow;
	[SerializeField]
	private GameObject _BtnRightArrow;

	[SerializeField]
	private GameObject _Temp;
	[SerializeField]
	private GameObject[] _ResourcesTemp;
    [SerializeField]
    private AudioClip[] _VoiceTemp;


	/// <summary>
	/// currentIndex is the content index read from the centered slot's name; currentResourceIndex
	/// is that slot's sibling index, used as its position in _Resources.
	/// </summary>
	private int currentIndex = 0;
    private int currentResourceIndex;
	/// <summary>
	/// Stops a voice from playing on the first centering, which is not caused by the user.
	/// </summary>
	private bool isFirst = true;

    // =========================================================

    #region ResourceSetting
    void Start()
    {
        Init();

        GameCore.instance.ActiveClick(true);
    }

    #endregion // ResourceSetting

    // =========================================================

    // =========================================================

    #region method
    public void Init()
    {
        currentIndex = 0;
        for (int i = 0; i < _Resources.Length ; ++i)
        {
            setResourceSprite(i, i);
        }

        // Calls WrapContent one Update frame after Init; AddTo ends the subscription along with
        // this GameObject.
        Observable.TimerFrame (1, FrameCountType.Update)
        .Subscribe (_ => {
            GetComponent<UIWrapContent> ().WrapContent ();
        }).AddTo (this.gameObject);

        var _scrollCollider = GetComponentInParent<BoxCollider>();
        // While scrolling, moves the collider opposite to the scroll position so it stays over the
        // same screen area.
        GetComponentInParent<UIScrollView> ().onMomentumMove = delegate () {
            _scrollCollider.center = new UnityEngine.Vector3(
                -_scrollCollider.gameObject.transform.localPosition.x, 0, 0);
        };

		GetComponent<UICenterOnChild>().onCenter = (GameObject o) => {

			currentIndex = int.Parse(o.name);
            currentResourceIndex = o.transform.GetSiblingIndex();

			if(!isFirst) {
				SoundManager.Instance.StopVoice();
				SoundManager.Instance.PlayVoice(_VoiceTemp[currentIndex]);
			}
			isFirst = false;

            // With 3 slots and 5 items, centering slot 2 on item 4 puts item 3 in slot 1 and wraps
            // item 5 to 0 and slot 3 to 0.
            setResourceSprite(currentResourceIndex-1, currentIndex-1);
            setResourceSprite(currentResourceIndex+1, currentIndex+1);


            _scrollCollider.center = new UnityEngine.Vector3(
                o.transform.localPosition.x,0,0);
            GetComponent<UnityEngine.Animation>().Rewind();
        };

		GameView.UpdateButtonAction (_BtnLeftArrow, delegate() {
			prev();
		},1);
		
		GameView.UpdateButtonAction (_BtnRightArrow, delegate() {
			next();
		},1);
		
    }

    /// <summary>
    /// Wraps both indices by one step only, so an index two or more past either end is not brought
    /// into range.
    /// </summary>
    private void setResourceSprite(int resourceIdx,int idx)
    {
        resourceIdx = getAdjustResourceIdx(resourceIdx);
        GameObject resource = _Resources[resourceIdx];

        if (idx >= _ResourcesTemp.Length) { 
            idx = 0;
        }
        else if (idx < 0) 
        {
            idx = _ResourcesTemp.Length-1;
        }



        GameObject temp = _ResourcesTemp[idx];

        if (temp!=null) {
            // Parks the slot's current children under _Temp so that a later call can attach them
            // to another slot.
            var chlids = CustomGameObject.GetChilds(resource);
            foreach (var child in chlids)
            {
                child.transform.SetParent(_Temp.transform);
                child.transform.localPosition = Vector3.zero;
            }

            temp.transform.SetParent(resource.transform);
            temp.transform.localPosition = new Vector3(0, -80, 0);
        }
        // The name is updated even when no item is attached, so the centering callback still
        // parses the right index.
        resource.name = idx.ToString();
    }

    private int getAdjustResourceIdx(int resourceIdx) 
    {
        if (resourceIdx > _Resources.Length-1) {
            resourceIdx = 0;
        }
        else if (resourceIdx < 0) 
        {
            resourceIdx = _Resources.Length-1;
        }
        return resourceIdx;
    }
    #endregion method

    /// <summary>
    /// Centering on the next slot fires the onCenter callback, which updates the indices, voice and
    /// neighbour slots.
    /// </summary>
    public void next()
    {
        var nextResIdx = getAdjustResourceIdx(currentResourceIndex+1);
		GetComponent<UICenterOnChild>().CenterOn(_Resources[nextResIdx].transform);
    }

    public void prev()
    {
        var prevResIdx = getAdjustResourceIdx(currentResourceIndex - 1);
		GetComponent<UICenterOnChild>().CenterOn(_Resources[prevResIdx].transform);
    }

}

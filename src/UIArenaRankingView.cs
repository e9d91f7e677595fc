/*
 * Inspector references for the arena ranking screens; those screens null-check the buttons, labels
 * and placeholder.
 */
using UnityEngine;

public class UIArenaRankingView : MonoBehaviour {
	public UIScrollView scrollView;
	public UIGrid grid;
	public GameObject none;
	public UIButton infoBtn;
	
	public UIButton rankingSelectBtn;
	public UILabel rankingSelectLabel;
	public UILabel updateTimeLabel;
}

/*
 * Enables the coop button only when coop events exist and coop battle is active at Start,
 * otherwise showing the coming-soon object instead.
 */
using UnityEngine;

public class ButtonCoopAction : MonoBehaviour {

	[SerializeField] GameObject commingSoonObj;

	void Start () {
		bool isOpen = (!CustomList.IsEmpty(CoopMasterEventModels.Instance.List()));
		if (isOpen) {
			isOpen = MasterDefineModel.IsActiveCoopBattle();
		}

		if (commingSoonObj != null) commingSoonObj.SetActive(!isOpen);

		if (isOpen) {
			GameView.UpdateButtonAction(this.gameObject, delegate() {
				// Re-checked at click time, so a click after coop battle turns inactive does
				// nothing.
				if ( !MasterDefineModel.IsActiveCoopBattle() ) return;
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoopController>().DataLoadAndTop(1));
			}, 1);
		}
	}
}

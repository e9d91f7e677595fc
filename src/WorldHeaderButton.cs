/*
 * Makes its own object a button that opens the normal world list once the component starts.
 */
using UnityEngine;

public class WorldHeaderButton : MonoBehaviour {

	private	void Start() {
		GameView.UpdateButtonAction(this.gameObject, () => 
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().NormalWorld());
			});
	}
}

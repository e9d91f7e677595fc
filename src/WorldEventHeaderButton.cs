/*
 * Makes its own object a button that opens the event world list once the component starts.
 */
using UnityEngine;

public class WorldEventHeaderButton : MonoBehaviour {

	private	void Start() {
		GameView.UpdateButtonAction(this.gameObject, () => 
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().EventWorld());
		});
	}
}

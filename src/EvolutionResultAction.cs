/*
 * Shows the result after an evolution, reusing the compose result screen. It plays a voice for the
 * evolved unit once the transition ends, shows its rarity, and hides the base and material
 * buttons. Back, OK and NG all return to the evolution base list.
 */
using UnityEngine;
using Transition;

public class EvolutionResultAction : ComposeResultAction
{
	protected override void StartInit()
	{
		base.StartInit ();
		onHeaderBacked = () => {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Base());
		};
	}

	protected override void StartTrasitionEnd ()
	{
		var afterUnit = afterUserUnit;
		if (afterUnit != null) {
			// Skipped when no evolved unit is available.
			MasterUnitVoiceModels.Instance.PlayVoice (afterUnit.masterUnitId, 3);
		}
	}

	protected override void UpdateText()
	{
		view.evolutionView.SetInfo (afterUserUnit.rare, afterUserUnit.rareMax);
	}

	// override
	public override void UpdateConfirmButton()
	{
		if (view.baseBtn != null) {
			view.baseBtn.gameObject.SetActive (false);
		}
		if (view.materialBtn != null) {
			view.materialBtn.gameObject.SetActive (false);
		}
	}

	public override void ActionNG()
	{
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<EvolutionController>().Base());
	}

	public override void ActionOK()
	{
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<EvolutionController>().Base());
	}

	public override string GetTitleName()
	{
		return Localization.Get("EvolutionResult_Header_Title", true);
	}
}

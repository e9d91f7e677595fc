/*
 * Keeps a label showing the quest's DisplayTurn, set at Start and refreshed every 0.2 s until the
 * object is destroyed. Reset, which the Unity editor calls, looks up a UILabel through
 * FindComponent with "Label" when none is assigned.
 */
using System;
using UnityEngine;
using UniRx;


namespace Battle
{
    public class BattleUITurnAction : MonoBehaviour
    {
        [SerializeField]
        private UILabel turnNumLabel;

        private void Start()
        {
            turnNumLabel.text = GameBattle.QuestManager.DisplayTurn;

            Observable.Interval(System.TimeSpan.FromSeconds(0.2f))
                .Subscribe(_ =>
                {
                    turnNumLabel.text = GameBattle.QuestManager.DisplayTurn;
                }).AddTo(gameObject);
        }

        private void Reset()
        {
            if (turnNumLabel == null)
            {
                turnNumLabel = gameObject.FindComponent<UILabel>("Label");
            }
        }
    }
}

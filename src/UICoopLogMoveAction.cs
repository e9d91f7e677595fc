/*
 * Creates one floating log entry under parent with a player's name and damage, slides it along its
 * TweenPosition, and destroys it when the tween ends. The entry's height comes from the parent's
 * child count, so consecutive entries land in different lanes. Longer text shortens the tween.
 */
using System;
using UnityEngine;

public class UICoopLogMoveAction : MonoBehaviour
	{
		private const int MAX_LINE = 21;

		private const int SUB_TEXT_LENGTH = 10;

		private const float SUB_TEXT_DURATION = 0.05f;

		[SerializeField]
		private UICoopLogMoveAction.View view;

		private GameObject parent;

		/// <summary>
		/// Total character count of the name and damage text, which PlayTween uses to shorten the
		/// tween.
		/// </summary>
		private int textLength;

		[SerializeField]
		private UICoopLogMoveAction.MoveParam moveParam;

		public static UICoopLogMoveAction Create(GameObject parent, CoopUserRoomActionModel userRoomAction)
		{
			GameObject gameObject = GameView.CreateObject("UI/Coop/CoopMoveLog", parent);
			UICoopLogMoveAction uICoopLogMoveAction = CustomGameObject.AddComponentSafe<UICoopLogMoveAction>(gameObject);
			uICoopLogMoveAction.parent = parent;
			uICoopLogMoveAction.Init(userRoomAction);
			return uICoopLogMoveAction;
		}

		private void Init(CoopUserRoomActionModel userRoomAct)
		{
			if (userRoomAct != null)
			{
				if (this.view.userName != null)
				{
					this.view.userName.text = userRoomAct.userName;
					this.textLength += this.view.userName.text.Length;
				}
				if (this.view.detail != null)
				{
					this.view.detail.text = userRoomAct.damage.ToString();
					this.textLength += this.view.detail.text.Length;
				}
			}
			this.PlayTween();
		}

		private void PlayTween()
		{
			if (this.view.twPos == null)
			{
				return;
			}
			Vector3 from = this.view.twPos.from;
			Vector3 to = this.view.twPos.to;
			// The lane is the parent's child count modulo maxLine, and the offset is the lane
			// times the name label's font size. With 23 children, maxLine 21 and font size 20, the
			// lane is 2 and y becomes baseY + 40.
			int num = CustomGameObject.GetChildCount(this.parent) % this.moveParam.maxLine;
			float num2 = (float)num * (float)this.view.userName.fontSize;
			from.y = num2 + this.moveParam.baseY;
			to.y = num2 + this.moveParam.baseY;
			this.view.twPos.from = from;
			this.view.twPos.to = to;
			// Only characters beyond the first ten shorten the tween. Name and damage totalling 16
			// characters leave 6, and with subTextDuration 0.05 the duration drops by 0.3 seconds.
			this.textLength -= SUB_TEXT_LENGTH;
			if (this.textLength > 0)
			{
				this.view.twPos.duration -= (float)this.textLength * this.moveParam.subTextDuration;
			}
			// Rewinding first makes the tween start from the newly computed from position.
			this.view.twPos.ResetToBeginning();
			this.view.twPos.PlayForward();
			this.view.twPos.AddOnFinished(delegate
			{
				// Each entry removes itself when its tween finishes.
				UnityEngine.Object.Destroy(base.gameObject);
			});
		}

		[Serializable]
		public class View
		{
			public UILabel userName;

			public UILabel detail;

			public TweenPosition twPos;
		}

		[Serializable]
		public class MoveParam
		{
			public float baseY;

			public float subTextDuration = 0.05f;

			public int maxLine = 21;
		}
	}

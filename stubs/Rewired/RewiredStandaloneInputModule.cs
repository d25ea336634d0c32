// Stand-in for Rewired's UI input module (Rewired.Integration.UnityUI.RewiredStandaloneInputModule): each frame it turns
// the Rewired players' UI actions into Move/Submit/Cancel events on the EventSystem's selected object.
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI
{
	public class RewiredStandaloneInputModule : BaseInputModule
	{
		public string horizontalAxis = "UIHorizontal";
		public string verticalAxis = "UIVertical";
		public string submitButton = "UISubmit";
		public string cancelButton = "UICancel";
		public bool useAllRewiredGamePlayers = true;
		public int[] rewiredPlayerIds = new int[] { 0 };
		public bool allowMouseInput = true;
		public float repeatDelay = 0.5f;
		public float inputActionsPerSecond = 10f;

		Vector2 lastMove;
		float nextMoveTime;

		public override void Process()
		{
			EventSystem es = eventSystem;
			if (es == null || !es.sendNavigationEvents) return;
			Vector2 move = Vector2.zero;
			bool submit = false, cancel = false;
			foreach (Player p in useAllRewiredGamePlayers ? ReInput.players.GetPlayers() : Chosen())
			{
				move.x += p.GetAxisRaw(horizontalAxis);
				move.y += p.GetAxisRaw(verticalAxis);
				submit |= p.GetButtonDown(submitButton);
				cancel |= p.GetButtonDown(cancelButton);
			}
			GameObject selected = es.currentSelectedGameObject;
			if (move != Vector2.zero)
			{
				bool fresh = lastMove == Vector2.zero;
				if (fresh || Time.unscaledTime >= nextMoveTime)
				{
					var axis = new AxisEventData(es) { moveVector = move };
					axis.moveDir = Mathf.Abs(move.x) > Mathf.Abs(move.y) ? (move.x > 0 ? MoveDirection.Right : MoveDirection.Left) : (move.y > 0 ? MoveDirection.Up : MoveDirection.Down);
					ExecuteEvents.Execute(selected, axis, ExecuteEvents.moveHandler);
					nextMoveTime = Time.unscaledTime + (fresh ? repeatDelay : 1f / inputActionsPerSecond);
				}
			}
			lastMove = move;
			selected = es.currentSelectedGameObject;
			if (submit) ExecuteEvents.Execute(selected, new BaseEventData(es), ExecuteEvents.submitHandler);
			if (cancel) ExecuteEvents.Execute(selected, new BaseEventData(es), ExecuteEvents.cancelHandler);
		}

		System.Collections.Generic.IList<Player> Chosen()
		{
			var res = new System.Collections.Generic.List<Player>();
			foreach (int id in rewiredPlayerIds) { Player p = ReInput.players.GetPlayer(id); if (p != null) res.Add(p); }
			return res;
		}
	}
}

/*
 * Behaviour-tree task functions for an AI player in this mode; each one casts the agent to
 * PlayerBaseBehaviour and returns Running, Succeed or Fail for the current tick. Shared team data
 * (the base, its outside point, the switch target, the protection waypoints) is read from
 * agent.common, per-agent data from agent.memory, and movement and throws go through
 * agent.locomotion. On success GoToScore copies the base's outside point into memory, and
 * GoToOutside later walks to that memory value.
 */
using System.Collections.Generic;
using UnityEngine;

public class CTHTasks : TeamHeadTasks {

	#region Tasks

	internal static Behaviours.NodeResult GoingToSwitch(BaseTreeAgent ia, float elapsed) {
		PlayerBaseBehaviour agent = (PlayerBaseBehaviour)ia;
		Behaviours.NodeResult result = Behaviours.NodeResult.Running;
		Vector3 target = agent.common.GetVector("MustActivateSwitch");
		Vector3 currentPos = agent.playerController.model.position;
		agent.locomotion.GoToTarget(target);
		// The switch counts as reached within 0.25 units. Resetting the shared entry means the
		// request is used once.
		if (AIHelpers.HasReachedTarget(currentPos, target, 0.25f)) {
			agent.common.Reset("MustActivateSwitch");
			result = Behaviours.NodeResult.Succeed;
		}
		return result;
	}

	internal static Behaviours.NodeResult GoToOutside(BaseTreeAgent ia, float elapsed) {
		PlayerBaseBehaviour agent = (PlayerBaseBehaviour)ia;
		Behaviours.NodeResult result = Behaviours.NodeResult.Running;
		Vector3 target = agent.memory.GetVector("OutsideBase");
		agent.locomotion.GoToTarget(target);
		if (agent.locomotion.HasReachedTarget(target)) {
			result = Behaviours.NodeResult.Succeed;
		}
		return result;
	}

	internal static Behaviours.NodeResult GoToScore(BaseTreeAgent ia, float elapsed) {
		PlayerBaseBehaviour agent = (PlayerBaseBehaviour)ia;
		Behaviours.NodeResult result = Behaviours.NodeResult.Running;
		// A false "Base" flag means no base is known, so the task fails before reading the base
		// vector.
		if (!agent.common.GetBool("Base"))
			return Behaviours.NodeResult.Fail;

		Vector3 target = agent.common.GetVector("Base");
		// The enemy target is cleared on every tick of this task, including the tick that reaches
		// the base.
		agent.memory.Reset("EnemyTarget");
		if (!agent.locomotion.HasReachedTarget(target)) {
			agent.locomotion.GoToTarget(target);
		}
		else {
			// Arriving at the base while the match is in the AfterPoint stage counts as failure,
			// not success.
			if (agent.matchController.matchStage != MatchStage.AfterPoint) {
				agent.memory.SetValue("OutsideBase", agent.common.GetVector("OutsideBase"));
				result = Behaviours.NodeResult.Succeed;
			}
			else {
				result = Behaviours.NodeResult.Fail;
			}
		}
		return result;
	}

	internal static Behaviours.NodeResult HandleAgyoInCTH(BaseTreeAgent ia, float elapsed) {
		PlayerBaseBehaviour agent = (PlayerBaseBehaviour)ia;
		Behaviours.NodeResult result = Behaviours.NodeResult.Fail;
		if (!agent.common.GetBool("Base"))
			return Behaviours.NodeResult.Fail;

		Vector3 target = agent.common.GetVector("Base");
		Transform model = agent.playerController.model;
		// This task only acts when the agent is farther than 16 units from its base. Inside that
		// range the result stays Fail.
		if (!AIHelpers.IsOnRange(model.position, target, 16f)) {
			PlayerController enemy = agent.memory.GetBehaviour("ClosestEnemy") as PlayerController;
			if (enemy != null) {
				Transform enemyT = enemy.model;
				agent.locomotion.GoToTarget(enemyT);
				result = Behaviours.NodeResult.Running;
				// The head is thrown only once the agent faces the closest enemy within the 40
				// tolerance. Until then it keeps closing in and returns Running.
				if (AIHelpers.IsFacing(model, enemyT, 40)) {
					agent.locomotion.ThrowHead(true, false);
					agent.memory.Reset("HeadEvilDetected");
					result = Behaviours.NodeResult.Succeed;
				}
			}
			else {
				agent.locomotion.GoToTarget(target);
				result = Behaviours.NodeResult.Running;
				// With no enemy in memory, the agent throws toward its own base instead, once it
				// faces that point.
				if (AIHelpers.IsFacing(model.forward, model.position, target, 40)) {
					agent.locomotion.ThrowHead(true, false);
					agent.memory.Reset("HeadEvilDetected");
					result = Behaviours.NodeResult.Succeed;
				}
			}
		}
		return result;
	}

	internal static Behaviours.NodeResult SelectPositionBaseProtection(BaseTreeAgent ia, float elapsed) {
		PlayerBaseBehaviour agent = (PlayerBaseBehaviour)ia;
		List<AIWaypoint> waypoints = agent.common.GetWaypoints("WptsBaseProtection");
		// The int overload of Random.Range excludes its maximum, so four waypoints give an index
		// from 0 to 3.
		int num = Random.Range(0, waypoints.Count);
		agent.memory.SetValue("RandomObjective", waypoints[num].transform.position);
		return Behaviours.NodeResult.Succeed;
	}

	internal static Behaviours.NodeResult ThrowHeadToSelfInCTH(BaseTreeAgent ia, float elapsed) {
		PlayerBaseBehaviour agent = (PlayerBaseBehaviour)ia;
		if (!agent.common.GetBool("Base"))
			return Behaviours.NodeResult.Fail;

		Behaviours.NodeResult result = Behaviours.NodeResult.Running;

		Base _base = agent.common.GetBehaviour("Base") as Base;
		Transform model = agent.playerController.model;
		agent.locomotion.GoToTarget(_base.transform.position);
		if (AIHelpers.IsFacingBase(model, _base.transform)) {
			// This differs from ThrowHeadToTeammateInCTH only in passing true as the second
			// ThrowHead argument.
			agent.locomotion.ThrowHead(true, true);
			result = Behaviours.NodeResult.Succeed;
		}
		return result;
	}

	internal static Behaviours.NodeResult ThrowHeadToTeammateInCTH(BaseTreeAgent ia, float elapsed) {
		PlayerBaseBehaviour agent = (PlayerBaseBehaviour)ia;
		if (!agent.common.GetBool("Base"))
			return Behaviours.NodeResult.Fail;

		Behaviours.NodeResult result = Behaviours.NodeResult.Running;

		Base _base = agent.common.GetBehaviour("Base") as Base;
		Transform model = agent.playerController.model;
		agent.locomotion.GoToTarget(_base.transform.position);
		if (AIHelpers.IsFacingBase(model, _base.transform)) {
			agent.locomotion.ThrowHead(true, false);
			result = Behaviours.NodeResult.Succeed;
		}
		return result;
	}

	#endregion
}

/*
 * Static leaf tasks for an AI behaviour tree in a head-carrying game mode. Each task takes a
 * BaseTreeAgent, casts it to PlayerBaseBehaviour and returns Succeed, Fail or Running. Tasks talk
 * to each other through keyed entries in two stores, the agent's memory and the common store.
 * Selector tasks write objectives such as RandomObjective, HeadRandomObjective and EnemyTarget,
 * and movement tasks read them back, steer through locomotion and clear the keys on arrival or
 * failure. Head tasks read Head, PassHead and HeadClosestEnemy from common to chase, receive,
 * throw or flee the head.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamHeadTasks : LocomotionTasks
{
	internal static Behaviours.NodeResult CancelReceiveTheBall(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		// Drops the pending pass entry from the common store, so ReceiveTheBall has no pass
		// position to move to.
		playerBaseBehaviour.common.Reset("PassHead");
		return Behaviours.NodeResult.Succeed;
	}

	internal static Behaviours.NodeResult CleanROAndHeadStatus(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		// Clears the three objective and status keys in one step, so no stale target from an
		// earlier decision is followed.
		playerBaseBehaviour.memory.Reset("TeamLostHead");
		playerBaseBehaviour.memory.Reset("RandomObjective");
		playerBaseBehaviour.memory.Reset("HeadRandomObjective");
		return Behaviours.NodeResult.Succeed;
	}

	internal static Behaviours.NodeResult EscapeFromAgyoExplosion(BaseTreeAgent ia, float elapsed)
	{
		Behaviours.NodeResult result = Behaviours.NodeResult.Fail;
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Vector3 ownPosition = playerBaseBehaviour.playerController.model.position;
		Vector3 headPosition = playerBaseBehaviour.common.GetVector("Head");
		// Unity returns a zero vector when normalizing a near-zero vector, so standing on the head
		// makes the search centre the agent's own position.
		Vector3 awayFromHead = (ownPosition - headPosition).normalized;
		Vector3 escapePoint;
		// Searches within agyoSafeDistance of a centre pushed that far away from the head; with
		// distance 10, own (0,0,0) and head (3,0,4), away is (-0.6,0,-0.8) and the centre is
		// (-6,0,-8). Fails when no point is found.
		if (AIHelpers.RandomPoint(ownPosition + awayFromHead * playerBaseBehaviour.data.agyoSafeDistance, playerBaseBehaviour.data.agyoSafeDistance, out escapePoint))
		{
			playerBaseBehaviour.memory.SetValue("RandomObjective", escapePoint);
			result = Behaviours.NodeResult.Succeed;
		}
		return result;
	}

	internal static Behaviours.NodeResult EscapeFromSkadiExplosion(BaseTreeAgent ia, float elapsed)
	{
		Behaviours.NodeResult result = Behaviours.NodeResult.Fail;
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Vector3 ownPosition = playerBaseBehaviour.playerController.model.position;
		Vector3 headPosition = playerBaseBehaviour.common.GetVector("Head");
		Vector3 awayFromHead = (ownPosition - headPosition).normalized;
		Vector3 escapePoint;
		// Same escape rule as the Agyo case, but sized by skadiSafeDistance.
		if (AIHelpers.RandomPoint(ownPosition + awayFromHead * playerBaseBehaviour.data.skadiSafeDistance, playerBaseBehaviour.data.skadiSafeDistance, out escapePoint))
		{
			playerBaseBehaviour.memory.SetValue("RandomObjective", escapePoint);
			result = Behaviours.NodeResult.Succeed;
		}
		return result;
	}

	internal static Behaviours.NodeResult EscapeFromZeusLightningBolts(BaseTreeAgent ia, float elapsed)
	{
		Behaviours.NodeResult result = Behaviours.NodeResult.Fail;
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Vector3 ownPosition = playerBaseBehaviour.playerController.model.position;
		Vector3 headPosition = playerBaseBehaviour.common.GetVector("Head");
		Vector3 awayFromHead = (ownPosition - headPosition).normalized;
		Vector3 escapePoint;
		// Same escape rule again, sized by zeusSafeDistance from data, not the fixed 80 used in
		// HandleZeus.
		if (AIHelpers.RandomPoint(ownPosition + awayFromHead * playerBaseBehaviour.data.zeusSafeDistance, playerBaseBehaviour.data.zeusSafeDistance, out escapePoint))
		{
			playerBaseBehaviour.memory.SetValue("RandomObjective", escapePoint);
			result = Behaviours.NodeResult.Succeed;
		}
		return result;
	}

	internal static Behaviours.NodeResult ResetActionsOnDeath(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		// Only clears the pass when it names this player, so a pass aimed at another player stays
		// in the common store.
		PlayerController passReceiver = playerBaseBehaviour.common.GetBehaviour("PassHead") as PlayerController;
		if (passReceiver != null && passReceiver == playerBaseBehaviour.playerController)
		{
			playerBaseBehaviour.common.Reset("PassHead");
		}
		playerBaseBehaviour.memory.SetValue("IsJumping", false);
		playerBaseBehaviour.common.Reset("MustActivateSwitch");
		// Stops movement before the full memory wipe below, so no stored objective survives death.
		playerBaseBehaviour.locomotion.StopAgent();
		playerBaseBehaviour.memory.Reset();
		// Returns Running rather than Succeed, so the tree keeps this node in progress while the
		// agent stays dead.
		return Behaviours.NodeResult.Running;
	}

	internal static Behaviours.NodeResult FollowingEnemyTargetInCTH(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Behaviours.NodeResult result = Behaviours.NodeResult.Running;
		PlayerController enemyTarget = playerBaseBehaviour.memory.GetBehaviour("EnemyTarget") as PlayerController;
		Vector3 ownPosition = playerBaseBehaviour.playerController.model.position;
		Transform targetModel = enemyTarget.model;
		Vector3 targetPosition = targetModel.position;
		// Keeps steering toward the target transform every tick, so a moving enemy is followed
		// until one of the exits below fires.
		playerBaseBehaviour.locomotion.GoToTarget(targetModel);
		// Succeed once inside attack range; otherwise it stays Running unless the head must be
		// received, which drops the chase and fails.
		if (AIHelpers.IsOnRange(ownPosition, targetPosition, AIHelpers.ATTACK_DISTANCE_SQR))
		{
			result = Behaviours.NodeResult.Succeed;
		}
		else
		{
			if (Conditions.MustReceiveHead(playerBaseBehaviour, elapsed))
			{
				playerBaseBehaviour.memory.Reset("EnemyTarget");
				playerBaseBehaviour.memory.Reset("RandomObjective");
				result = Behaviours.NodeResult.Fail;
			}
		}
		return result;
	}

	internal static Behaviours.NodeResult GetHead(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Vector3 headPosition = playerBaseBehaviour.common.GetVector("Head");
		// Only starts movement and returns Succeed at once; arrival is not waited for here.
		playerBaseBehaviour.locomotion.GoToTarget(headPosition);
		playerBaseBehaviour.memory.Reset("EnemyTarget");
		playerBaseBehaviour.memory.Reset("RandomObjective");
		return Behaviours.NodeResult.Succeed;
	}

	internal static Behaviours.NodeResult GoingToHeadRandomObjective(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Behaviours.NodeResult result = Behaviours.NodeResult.Running;
		Vector3 objective = playerBaseBehaviour.memory.GetVector("HeadRandomObjective");
		// The same key holds a position and, for teammate objectives, a player;
		// SelectFurthestPositionToEscape and SelectPositionToEvadeWithHead store only a position,
		// so the player lookup can be null.
		PlayerController objectivePlayer = playerBaseBehaviour.memory.GetBehaviour("HeadRandomObjective") as PlayerController;
		playerBaseBehaviour.locomotion.GoToTarget(objective);
		// Arrival ends the task with Succeed and clears the key; while moving it stays Running.
		if (playerBaseBehaviour.locomotion.HasReachedTarget(objective))
		{
			playerBaseBehaviour.memory.Reset("HeadRandomObjective");
			result = Behaviours.NodeResult.Succeed;
		}
		else
		{
			// When the objective is tied to a player who can no longer be selected, it gives up
			// early with Fail instead of walking to a stale spot.
			if (objectivePlayer != null && !objectivePlayer.characterHealth.IsTargetSelectable())
			{
				playerBaseBehaviour.memory.Reset("HeadRandomObjective");
				result = Behaviours.NodeResult.Fail;
			}
		}
		return result;
	}

	internal static Behaviours.NodeResult HandleAgyo(BaseTreeAgent ia, float elapsed)
	{
		Behaviours.NodeResult result = Behaviours.NodeResult.Fail;
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Transform ownModel = playerBaseBehaviour.playerController.model;
		// Uses ClosestEnemy from memory; HandleSkadi and HandleZeus read HeadClosestEnemy from
		// common instead. With no enemy the task fails.
		PlayerController enemy = playerBaseBehaviour.memory.GetBehaviour("ClosestEnemy") as PlayerController;
		if (enemy != null)
		{
			Transform enemyModel = enemy.model;
			playerBaseBehaviour.locomotion.GoToTarget(enemyModel);
			result = Behaviours.NodeResult.Running;
			// Turns toward the enemy until facing within throwHeadAngle, then throws; until then
			// the result stays Running.
			if (AIHelpers.IsFacing(ownModel, enemyModel, playerBaseBehaviour.data.throwHeadAngle))
			{
				playerBaseBehaviour.locomotion.ThrowHead(true, false);
				// Stores float.MaxValue, a value no clock reading reaches, as the start time once
				// the head has been thrown.
				playerBaseBehaviour.memory.SetValue("HeadEvilStartTime", float.MaxValue);
				result = Behaviours.NodeResult.Succeed;
			}
		}
		return result;
	}

	internal static Behaviours.NodeResult HandleBadb(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		playerBaseBehaviour.locomotion.StopAgent(0.5f);
		return Behaviours.NodeResult.Succeed;
	}

	internal static Behaviours.NodeResult HandleBastet(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		playerBaseBehaviour.locomotion.ReverseControls(playerBaseBehaviour.memory.GetFloat("ReactionTime"));
		return Behaviours.NodeResult.Succeed;
	}

	internal static Behaviours.NodeResult HandleSkadi(BaseTreeAgent ia, float elapsed)
	{
		Behaviours.NodeResult result = Behaviours.NodeResult.Fail;
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Transform ownModel = playerBaseBehaviour.playerController.model;
		Head head = playerBaseBehaviour.common.GetBehaviour("Head") as Head;
		PlayerController enemy = playerBaseBehaviour.common.GetBehaviour("HeadClosestEnemy") as PlayerController;
		// A head that is not evil is thrown at once without aiming; an evil head is aimed at the
		// closest enemy first.
		if (!head.evil)
		{
			playerBaseBehaviour.locomotion.ThrowHead(true, false);
			playerBaseBehaviour.memory.Reset("HeadEvilDetected");
			result = Behaviours.NodeResult.Succeed;
		}
		else
		{
			// With an evil head and no enemy known, the result stays Fail and HeadEvilDetected is
			// kept.
			if (enemy != null)
			{
				Transform enemyModel = enemy.model;
				playerBaseBehaviour.locomotion.GoToTarget(enemyModel);
				result = Behaviours.NodeResult.Running;
				if (AIHelpers.IsFacing(ownModel, enemyModel, playerBaseBehaviour.data.throwHeadAngle))
				{
					playerBaseBehaviour.locomotion.ThrowHead(true, false);
					playerBaseBehaviour.memory.Reset("HeadEvilDetected");
					result = Behaviours.NodeResult.Succeed;
				}
			}
		}
		return result;
	}

	internal static Behaviours.NodeResult HandleZeus(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		PlayerController enemy = playerBaseBehaviour.common.GetBehaviour("HeadClosestEnemy") as PlayerController;
		Behaviours.NodeResult result;
		if (enemy == null)
		{
			result = Behaviours.NodeResult.Fail;
		}
		else
		{
			// Local range value, separate from data.zeusSafeDistance; it feeds IsOnRange, which
			// also takes ATTACK_DISTANCE_SQR elsewhere.
			float zeusSafeDistance = 80f;
			if (AIHelpers.IsOnRange(playerBaseBehaviour.playerController.model.position, enemy.model.position, zeusSafeDistance))
			{
				playerBaseBehaviour.locomotion.Attack(true);
			}
			// Succeeds whenever an enemy exists, whether or not it was in range to attack.
			result = Behaviours.NodeResult.Succeed;
		}
		return result;
	}

	internal static Behaviours.NodeResult JumpToAvoidAttack(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		// Only raises the IsJumping flag when a jump is possible; the task succeeds either way.
		if (playerBaseBehaviour.physController.CanJump())
		{
			playerBaseBehaviour.memory.SetValue("IsJumping", true);
		}
		return Behaviours.NodeResult.Succeed;
	}

	internal static Behaviours.NodeResult ReceiveTheBall(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Head head = playerBaseBehaviour.common.GetBehaviour("Head") as Head;
		Vector3 receivePosition = playerBaseBehaviour.common.GetVector("PassHead");
		// Before the head is thrown, the pass position is replaced by the head's current position
		// so the receiver moves to where it lies.
		if (!head.wasThrown)
		{
			receivePosition = head.transform.position;
		}
		playerBaseBehaviour.locomotion.GoToTarget(receivePosition);
		// The pass entry is cleared on arrival or once this player is holding the head; until then
		// it stays set and the task repeats next tick.
		if (playerBaseBehaviour.locomotion.HasReachedTarget(receivePosition) || playerBaseBehaviour.playerController.useHead.holding)
		{
			playerBaseBehaviour.common.Reset("PassHead");
		}
		// Chase and wander objectives are dropped on every call, so receiving the head takes over
		// from them.
		playerBaseBehaviour.memory.Reset("EnemyTarget");
		playerBaseBehaviour.memory.Reset("RandomObjective");
		return Behaviours.NodeResult.Succeed;
	}

	internal static Behaviours.NodeResult RemoveHeadRandomObjective(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		playerBaseBehaviour.memory.Reset("HeadRandomObjective");
		playerBaseBehaviour.memory.Reset("TeamLostHead");
		return Behaviours.NodeResult.Succeed;
	}

	internal new static Behaviours.NodeResult ResetDecisions(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		// Hides the base task with new: it runs the base reset first, then also clears the head
		// objective the base does not touch.
		LocomotionTasks.ResetDecisions(ia, elapsed);
		playerBaseBehaviour.memory.Reset("HeadRandomObjective");
		return Behaviours.NodeResult.Succeed;
	}

	internal static Behaviours.NodeResult SelectEnemyCloserToHead(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Behaviours.NodeResult result = Behaviours.NodeResult.Fail;
		PlayerController enemy = playerBaseBehaviour.common.GetBehaviour("HeadClosestEnemy") as PlayerController;
		if (enemy != null && enemy.characterHealth.IsTargetSelectable())
		{
			// Stops current movement before handing the enemy to EnemyTarget, so the next tick
			// starts from the new target.
			playerBaseBehaviour.locomotion.StopAgent();
			playerBaseBehaviour.memory.SetValue("EnemyTarget", enemy);
			result = Behaviours.NodeResult.Succeed;
		}
		return result;
	}

	internal static Behaviours.NodeResult SelectFurthestPositionToEscape(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Behaviours.NodeResult result = Behaviours.NodeResult.Fail;
		PlayerController enemy = playerBaseBehaviour.memory.GetBehaviour("ClosestEnemy") as PlayerController;
		Vector3 escapePoint;
		if (enemy != null)
		{
			Vector3 ownPosition = playerBaseBehaviour.playerController.model.position;
			Vector3 enemyPosition = enemy.model.position;
			// Scales the enemy-to-self offset by 100 before the search; own (0,0,0) and enemy
			// (1,0,2) give (-100,0,-200).
			escapePoint = (ownPosition - enemyPosition) * 100f;
			escapePoint = AIHelpers.GetFurthestValidPoint(ownPosition, escapePoint);
			// A zero vector from GetFurthestValidPoint counts as no point found, so the task fails
			// and nothing is stored.
			if (escapePoint != Vector3.zero)
			{
				playerBaseBehaviour.memory.SetValue("HeadRandomObjective", escapePoint);
				result = Behaviours.NodeResult.Succeed;
			}
		}
		else
		{
			// With no enemy the agent is stopped and the task fails.
			playerBaseBehaviour.locomotion.StopAgent();
		}
		return result;
	}

	internal static Behaviours.NodeResult SelectHeadHolder(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Behaviours.NodeResult result = Behaviours.NodeResult.Fail;
		PlayerController headHolder = playerBaseBehaviour.common.GetBehaviour("PlayerOwningHead") as PlayerController;
		// Targets the holder only if they are on another team and alive; a teammate holding the
		// head, or no holder, gives Fail.
		if (headHolder != null && headHolder.teamColor != playerBaseBehaviour.playerController.teamColor && headHolder.characterHealth.IsAlive())
		{
			playerBaseBehaviour.memory.SetValue("EnemyTarget", headHolder);
			result = Behaviours.NodeResult.Succeed;
		}
		return result;
	}

	internal static Behaviours.NodeResult SelectPositionEnemyCloserToHead(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Behaviours.NodeResult result = Behaviours.NodeResult.Fail;
		PlayerController enemy = playerBaseBehaviour.common.GetBehaviour("HeadClosestEnemy") as PlayerController;
		Vector3 enemyPoint;
		// IsOverValidPoint must also return a usable point under the enemy, or nothing is stored.
		if (enemy != null && enemy.characterHealth.IsTargetSelectable() && AIHelpers.IsOverValidPoint(enemy.model.position, out enemyPoint))
		{
			playerBaseBehaviour.locomotion.StopAgent();
			playerBaseBehaviour.memory.SetValue("RandomObjective", enemyPoint);
			// Stores the enemy under the same key as the point, as SelectTeammatePosition does for
			// its objective.
			playerBaseBehaviour.memory.SetValue("RandomObjective", enemy);
			result = Behaviours.NodeResult.Succeed;
		}
		return result;
	}

	internal static Behaviours.NodeResult SelectPositionEvade(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Behaviours.NodeResult result = Behaviours.NodeResult.Fail;
		PlayerController enemy = playerBaseBehaviour.memory.GetBehaviour("ClosestEnemy") as PlayerController;
		Vector3 evadePoint;
		if (enemy != null && enemy.characterHealth.IsTargetSelectable())
		{
			// Picks a random point within 6 units of the enemy's own position, not of the agent's.
			if (AIHelpers.RandomPoint(enemy.model.position, 6f, out evadePoint))
			{
				playerBaseBehaviour.memory.SetValue("RandomObjective", evadePoint);
				result = Behaviours.NodeResult.Succeed;
			}
			else
			{
				// A failed search logs and leaves the result as Fail, with no objective stored.
				Debug.Log("No point was found for evade");
			}
		}
		else
		{
			playerBaseBehaviour.locomotion.StopAgent();
		}
		return result;
	}

	internal static Behaviours.NodeResult SelectPositionToEvadeWithHead(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Behaviours.NodeResult result = Behaviours.NodeResult.Fail;
		PlayerController enemy = playerBaseBehaviour.memory.GetBehaviour("ClosestEnemy") as PlayerController;
		Vector3 evadePoint;
		if (enemy != null && enemy.characterHealth.IsTargetSelectable())
		{
			Vector3 ownPosition = playerBaseBehaviour.playerController.model.position;
			Vector3 enemyPosition = enemy.model.position;
			// The offset is not normalized, so the centre mirrors the enemy through the agent: own
			// (0,0,0) and enemy (4,0,3) give centre (-4,0,-3), searched within 6 units.
			Vector3 awayFromEnemy = enemyPosition - ownPosition;
			awayFromEnemy *= -1f;
			if (AIHelpers.RandomPoint(ownPosition + awayFromEnemy, 6f, out evadePoint))
			{
				playerBaseBehaviour.memory.SetValue("HeadRandomObjective", evadePoint);
				result = Behaviours.NodeResult.Succeed;
			}
			else
			{
				Debug.Log("No point was found for evade");
			}
		}
		else
		{
			playerBaseBehaviour.locomotion.StopAgent();
		}
		return result;
	}

	internal static Behaviours.NodeResult SelectPositionGetAway(BaseTreeAgent ia, float elapsed)
	{
		Behaviours.NodeResult result = Behaviours.NodeResult.Fail;
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		List<AIWaypoint> waypoints = playerBaseBehaviour.common.GetWaypoints("WptsGetAway");
		// An empty waypoint list fails without touching memory.
		if (0 < waypoints.Count)
		{
			// The int overload of Random.Range excludes the upper bound, so the index is always
			// between 0 and Count - 1.
			int index = Random.Range(0, waypoints.Count);
			playerBaseBehaviour.memory.SetValue("RandomObjective", waypoints[index].transform.position);
			result = Behaviours.NodeResult.Succeed;
		}
		return result;
	}

	internal static Behaviours.NodeResult SelectPositionHead(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		Vector3 headPosition = playerBaseBehaviour.common.GetVector("Head");
		// Copies the head position into RandomObjective, for whichever task follows that key.
		playerBaseBehaviour.memory.SetValue("RandomObjective", headPosition);
		return Behaviours.NodeResult.Succeed;
	}

	internal static Behaviours.NodeResult SelectTeammatePosition(BaseTreeAgent ia, float elapsed)
	{
		Behaviours.NodeResult result = Behaviours.NodeResult.Fail;
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		PlayerController teammate = playerBaseBehaviour.memory.GetBehaviour("ClosestTeammate") as PlayerController;
		if (teammate != null)
		{
			Transform teammateModel = teammate.model;
			// Writes both the teammate and its position, so GoingToHeadRandomObjective can move to
			// the spot and give up if the teammate stops being selectable.
			playerBaseBehaviour.memory.SetValue("HeadRandomObjective", teammate);
			playerBaseBehaviour.memory.SetValue("HeadRandomObjective", teammateModel.position);
			result = Behaviours.NodeResult.Succeed;
		}
		return result;
	}

	internal static Behaviours.NodeResult ThrowHead(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		// Passes true for the second argument, the same call as ThrowHeadToSelf; ThrowHeadToAnyone
		// and the aimed throws pass false.
		playerBaseBehaviour.locomotion.ThrowHead(true, true);
		return Behaviours.NodeResult.Succeed;
	}

	internal static Behaviours.NodeResult ThrowHeadToSelf(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		playerBaseBehaviour.locomotion.ThrowHead(true, true);
		return Behaviours.NodeResult.Succeed;
	}

	internal static Behaviours.NodeResult ThrowHeadToAnyone(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		playerBaseBehaviour.locomotion.ThrowHead(true, false);
		return Behaviours.NodeResult.Succeed;
	}

	internal static Behaviours.NodeResult ThrowHeadToTeammate(BaseTreeAgent ia, float elapsed)
	{
		PlayerBaseBehaviour playerBaseBehaviour = (PlayerBaseBehaviour)ia;
		// Starts as Running: the task waits until the agent faces the teammate, and fails only
		// when no teammate is known.
		Behaviours.NodeResult result = Behaviours.NodeResult.Running;
		PlayerController teammate = playerBaseBehaviour.memory.GetBehaviour("ClosestTeammate") as PlayerController;
		if (teammate != null)
		{
			Transform teammateModel = teammate.model;
			// Moves to the teammate's position as captured this tick, then checks facing within
			// throwHeadAngle before throwing.
			playerBaseBehaviour.locomotion.GoToTarget(teammateModel.position);
			Transform ownModel = playerBaseBehaviour.playerController.model;
			if (AIHelpers.IsFacing(ownModel, teammateModel, playerBaseBehaviour.data.throwHeadAngle))
			{
				playerBaseBehaviour.locomotion.ThrowHead(true, false);
				result = Behaviours.NodeResult.Succeed;
			}
		}
		else
		{
			result = Behaviours.NodeResult.Fail;
		}
		return result;
	}
}

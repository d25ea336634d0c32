/*
 * Picks an opposing player for the player found in Awake to aim at. Both searches skip same-team
 * players and anyone outside a distance band or more than 45 from the model's forward, as measured
 * by AIHelpers.GetAngle. Of the rest, they keep the one with the smallest angle. Slashing uses 0
 * to 2 units, sliding 3 to 5.
 */
using UnityEngine;

public class SoftTargetController : MonoBehaviour
{
	private const float SOFT_TARGET_ANGLE = 45f;

	/// <summary>
	/// Squared so the checks compare against sqrMagnitude without a square root; 9 and 25 bound the
	/// slide band.
	/// </summary>
	private const float MIN_SLIDE_SQR_DISTANCE = 3f * 3f;
	private const float MAX_SLIDE_SQR_DISTANCE = 5f * 5f;

	private const float SLASH_SQR_DISTANCE = 2f * 2f;

	private PlayerController playerController;
	private Transform model;

	private PlayerManager playerManager;

	private void Awake()
	{
		playerController = FindObjectOfType<PlayerController>();
		model = playerController.model;

		playerManager = FindObjectOfType<PlayerManager>();
	}

	internal PlayerController GetSlashTarget()
	{
		float minAngle = float.MaxValue;
		PlayerController retVal = null;

		Vector3 myPos = model.position;
		foreach (PlayerController player in playerManager.players)
		{
			if (player.teamColor == playerController.teamColor)
			{
				continue;
			}

			Vector3 theirPos = player.model.position;

			float sqrDistFromMe = (myPos - theirPos).sqrMagnitude;
			if (sqrDistFromMe > SLASH_SQR_DISTANCE)
			{
				continue;
			}

			float angle = AIHelpers.GetAngle(model.forward, myPos, theirPos);
			if (angle > SOFT_TARGET_ANGLE)
			{
				continue;
			}

			// The strict comparison keeps the earlier player on a tie; null is returned when
			// nobody qualifies.
			if (angle < minAngle)
			{
				retVal = player;
				minAngle = angle;
			}
		}

		return retVal;
	}

	internal PlayerController GetSlideTarget()
	{
		float minAngle = float.MaxValue;
		PlayerController retVal = null;

		Vector3 myPos = model.position;
		foreach (PlayerController player in playerManager.players)
		{
			if (player.teamColor == playerController.teamColor)
			{
				continue;
			}

			Vector3 theirPos = player.model.position;

			float sqrDistFromMe = (myPos - theirPos).sqrMagnitude;
			// Example: an enemy 4 units away at 30 gives 16, which is inside 9 to 25 and under 45,
			// so it is a candidate.
			if (MIN_SLIDE_SQR_DISTANCE > sqrDistFromMe)
			{
				continue;
			}
			if (sqrDistFromMe > MAX_SLIDE_SQR_DISTANCE)
			{
				continue;
			}

			float angle = AIHelpers.GetAngle(model.forward, myPos, theirPos);
			if (angle > SOFT_TARGET_ANGLE)
			{
				continue;
			}

			if (angle < minAngle)
			{
				retVal = player;
				minAngle = angle;
			}
		}

		return retVal;
	}
}

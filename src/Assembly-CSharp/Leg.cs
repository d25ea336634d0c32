using System.Collections.Generic;
using UnityEngine;

// Zeus' leg: stomps on one of the thrower's enemies; its feet kill while the kill mode lasts
public class Leg : MonoBehaviour
{
	Foot[] feet;

	void Awake()
	{
		feet = GetComponentsInChildren<Foot>(true);
	}

	internal void Activate(PlayerController thrownBy, List<PlayerController> targets)
	{
		if (targets.Count > 0)
		{
			transform.position = targets[Random.Range(0, targets.Count)].model.position;
		}

		foreach (Foot foot in feet)
		{
			foot.SetThrownBy(thrownBy);
			foot.processCollisions = true;
		}
	}

	internal void DeactivateKillMode()
	{
		foreach (Foot foot in feet)
		{
			foot.processCollisions = false;
		}
	}
}

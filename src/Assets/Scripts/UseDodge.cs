/*
 * Dodge starts a one-second cooldown, and HasCooledDown reports true once Time.time passes its
 * end.
 */
using UnityEngine;

public class UseDodge : MonoBehaviour
{
	private const float DODGE_COOLDOWN_TIME = 1f;

	private float coolDownFinishTime;

	internal bool HasCooledDown()
	{
		return Time.time > coolDownFinishTime;
	}

	internal void Dodge()
	{
		coolDownFinishTime = Time.time + DODGE_COOLDOWN_TIME;
	}
}

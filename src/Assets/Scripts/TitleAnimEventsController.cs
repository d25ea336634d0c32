/*
 * Spawns spark or blood effect prefabs at their spawn points when its public methods are called. A
 * missing prefab spawns nothing, and blood is also skipped when the general blood setting is off.
 */
using UnityEngine;
using Rewired;
using UnityEngine.SceneManagement;

public class TitleAnimEventsController: MonoBehaviour
{
	public GameObject sparksPrefab;
	public Transform sparksSpawnPoint;
	public GameObject bloodPrefab;
	public Transform bloodSpawnPoint;

	public void AnimEvent_ShowSparks()
	{
		if (sparksPrefab != null)
		{
			Instantiate(sparksPrefab, sparksSpawnPoint.position, sparksSpawnPoint.rotation);
		}
	}

	public void AnimEvent_ShowBlood()
	{
		if (!GameManager.instance.gameSettings.general.blood)
		{
			return;
		}

		if (bloodPrefab != null)
		{
			Instantiate(bloodPrefab, bloodSpawnPoint.position, bloodSpawnPoint.rotation);
		}
	}
}

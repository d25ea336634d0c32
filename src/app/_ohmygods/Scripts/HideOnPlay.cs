/*
 * Deactivates its own GameObject as soon as Start runs.
 */
using UnityEngine;

public class HideOnPlay : MonoBehaviour
{
	void Start()
	{
		transform.gameObject.SetActive(false);
	}
}

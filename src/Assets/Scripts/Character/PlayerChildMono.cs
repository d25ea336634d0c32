/*
 * Base for components on a player's child objects. Awake finds the PlayerController above it and
 * runs OnPlayerInitialized at once if the player is already initialized, and also when
 * PlayerInitialized is raised.
 */
using UnityEngine;

public class PlayerChildMono : MonoBehaviour {
	protected PlayerController playerController;
	
	protected virtual void OnPlayerInitialized() {
	}
	
	protected virtual void Awake() {
		playerController = transform.GetComponentInParent<PlayerController>();
		playerController.PlayerInitialized += OnPlayerInitialized;
		
		if (playerController.initialized) {
			OnPlayerInitialized();
		}
	}
}

/*
 * Base for components on the player's own GameObject. OnPlayerInitialized runs immediately if the
 * player is already initialized, and also when PlayerInitialized is raised.
 */
using UnityEngine;

public class PlayerMono : MonoBehaviour {
	protected PlayerController playerController { get; set; }
	
	protected virtual void OnPlayerInitialized() {
	}
	
	protected virtual void Awake() {
		playerController = GetComponent<PlayerController>();
		playerController.PlayerInitialized += OnPlayerInitialized;
		
		if (playerController.initialized) {
			OnPlayerInitialized();
		}
	}
}

/*
 * Bobs and sways the object. Start picks a random frequency between frequencyMin and frequencyMax
 * and raycasts down once to measure ground distance, and Update nudges height and yaw by cosine
 * terms.
 */
using UnityEngine;

public class FloatThis : MonoBehaviour {

	public float frequencyMin = 1f;
	public float frequencyMax = 2f;
	public float magnitude = 0.0025f;
	float randomInterval;
	float distanceToGround;

	void Start() {
		randomInterval = Random.Range(frequencyMin, frequencyMax);
		
		RaycastHit hit;
        
		if (Physics.Raycast(transform.position, -Vector3.up, out hit)) {
			distanceToGround = hit.distance;
		}
		
		Debug.Log("Distance to ground " + distanceToGround);
	}

	float minDistanceAboveGround = 0.1f;
	void Update() {
		// Adds up to magnitude per frame rather than setting an absolute height; distanceToGround
		// stays 0 if the raycast missed.
		float y = transform.position.y + Mathf.Cos(Time.time * randomInterval) * magnitude;
		
		transform.position = new Vector3(transform.position.x, Mathf.Clamp(y, 0f, distanceToGround - minDistanceAboveGround), transform.position.z);

		transform.eulerAngles = new Vector3(transform.eulerAngles.x, (transform.eulerAngles.y + (Mathf.Cos(Time.time * randomInterval) * 2)), transform.eulerAngles.z);
	}
}

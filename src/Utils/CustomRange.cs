/*
 * Serializable min and max pair; GetRandom returns a float between them, with both ends included.
 */
using System;
using UnityEngine;

[Serializable]
public class CustomRange {
	public float min;
	public float max;

	public CustomRange(float min, float max){
		this.min = min;
		this.max = max;
	}

	public float GetRandom(){
		return UnityEngine.Random.Range(this.min, this.max);
	}
}

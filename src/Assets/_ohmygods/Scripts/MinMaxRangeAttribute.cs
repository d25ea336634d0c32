using UnityEngine;

// Limits the values of a MinMaxRange field in the inspector.
public class MinMaxRangeAttribute : PropertyAttribute {
	public float minLimit;
	public float maxLimit;

	public MinMaxRangeAttribute(float minLimit, float maxLimit)
	{
		this.minLimit = minLimit;
		this.maxLimit = maxLimit;
	}
}

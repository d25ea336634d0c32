using UnityEngine;

public static class MathUtils
{
	// Compares two floats with a tolerance relative to their size
	public static bool NearlyEqual(float a, float b, float epsilon)
	{
		if (a == b)
		{
			return true;
		}

		float diff = Mathf.Abs(a - b);
		float absA = Mathf.Abs(a);
		float absB = Mathf.Abs(b);

		if (a == 0f || b == 0f || absA + absB < float.Epsilon)
		{
			return diff < epsilon;
		}

		return diff / Mathf.Min(absA + absB, float.MaxValue) < epsilon;
	}

	// True if the point is inside the cone going from the apex to the center of its base, with the aperture (radians)
	public static bool IsLyingInCone(Vector3 point, Vector3 apex, Vector3 basement, float aperture)
	{
		float halfAperture = aperture / 2f;

		Vector3 apexToPoint = point - apex;
		Vector3 axis = basement - apex;

		float axisLength = axis.magnitude;
		float pointDistance = apexToPoint.magnitude;
		if (axisLength == 0f || pointDistance == 0f)
		{
			return pointDistance == 0f;
		}

		float dot = Vector3.Dot(apexToPoint, axis);
		bool isInInfiniteCone = dot / pointDistance / axisLength > Mathf.Cos(halfAperture);
		if (!isInInfiniteCone)
		{
			return false;
		}

		return dot / axisLength < axisLength;
	}

	// Position along an arc of the specified height from start to end, t in [0, 1]
	public static Vector3 GetParabolaPosition(Vector3 start, Vector3 end, float height, float t)
	{
		Vector3 position = Vector3.Lerp(start, end, t);
		position.y += 4f * height * t * (1f - t);
		return position;
	}
}

/// <summary>
/// Two float ranges for random picks; the Sqr pair is set separately, and nothing here squares the
/// plain bounds.
/// </summary>
[System.Serializable]
public class MinMaxRange {
	public float rangeStart;
	public float rangeEnd;
	public float rangeStartSqr;
	public float rangeEndSqr;

	public float GetRandomValue()
	{
		return UnityEngine.Random.Range(rangeStart, rangeEnd);
	}

	public float GetRandomSqrValue()
	{
		return UnityEngine.Random.Range(rangeStartSqr, rangeEndSqr);
	}
}

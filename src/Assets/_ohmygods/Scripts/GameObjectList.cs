/*
 * Picks from a serialized GameObject list at random, by index, or in rotation; GetOrdered advances
 * before returning, so a list of 3 yields 1, 2, 0, 1.
 */
using System.Collections.Generic;
[System.Serializable]
public class GameObjectList {

	public List<UnityEngine.GameObject> objectList;
	private int lastIndex;

	public UnityEngine.GameObject GetRandom()
	{
		int t = UnityEngine.Random.Range(0, objectList.Count);
		return objectList[t];
	}

	public UnityEngine.GameObject GetOrdered()
	{
		lastIndex = lastIndex >= (objectList.Count-1) ? 0 : lastIndex+1;
		return objectList[lastIndex];
	}

	public UnityEngine.GameObject GetByIndex(int index)
	{
		return objectList[index];
	}
}

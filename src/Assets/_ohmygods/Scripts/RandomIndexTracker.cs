using System.Collections.Generic;

// Hands out the indexes 0..n-1 in a random order, each once per shuffle.
public class RandomIndexTracker {
	private int amountOfIndexes;
	private List<int> indexes = new List<int>();

	public void SetAmountOfIndexes(int amount)
	{
		amountOfIndexes = amount;
		Clear();
	}

	public void Shuffle()
	{
		indexes.Clear();
		for (int i = 0; i < amountOfIndexes; i++)
		{
			indexes.Insert(UnityEngine.Random.Range(0, indexes.Count + 1), i);
		}
	}

	public void Clear()
	{
		indexes.Clear();
	}

	public bool HasMoreIndexes()
	{
		return indexes.Count > 0;
	}

	// Next index, or -1 when all were handed out
	public int GetIndex()
	{
		if (indexes.Count == 0)
			return -1;

		int index = indexes[indexes.Count - 1];
		indexes.RemoveAt(indexes.Count - 1);
		return index;
	}
}

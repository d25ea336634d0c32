using UnityEngine;

public static class Utils
{
	public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent, string name = null)
	{
		GameObject instance = Object.Instantiate(prefab, position, rotation, parent) as GameObject;
		if (name != null)
		{
			instance.name = name;
		}
		return instance;
	}

	public static GameObject Instantiate(GameObject prefab, Transform parent, string name)
	{
		GameObject instance = Object.Instantiate(prefab, parent) as GameObject;
		instance.name = name;
		return instance;
	}

	public static T Instantiate<T>(GameObject prefab, string name) where T : Component
	{
		GameObject instance = Object.Instantiate(prefab) as GameObject;
		instance.name = name;
		return instance.GetComponent<T>();
	}

	public static T Instantiate<T>(GameObject prefab, Transform parent, string name) where T : Component
	{
		return Instantiate(prefab, parent, name).GetComponent<T>();
	}

	public static T Instantiate<T>(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent, string name = null) where T : Component
	{
		return Instantiate(prefab, position, rotation, parent, name).GetComponent<T>();
	}

	// Instantiates the prefab as child of the object with the specified tag
	public static GameObject InstantiateByTag(GameObject prefab, string parentTag, string name)
	{
		GameObject parent = GameObject.FindGameObjectWithTag(parentTag);
		return Instantiate(prefab, parent != null ? parent.transform : null, name);
	}

	public static T InstantiateByTag<T>(GameObject prefab, string parentTag, string name) where T : Component
	{
		return InstantiateByTag(prefab, parentTag, name).GetComponent<T>();
	}

	public static HUDController InstantiateHUD(GameObject prefab)
	{
		return InstantiateByTag<HUDController>(prefab, Tags.GUI, "HUD");
	}

	public static HUDController InstantiateTimer(GameObject prefab)
	{
		return InstantiateByTag<HUDController>(prefab, Tags.GUI, "Timer");
	}

	// Sets the color of the cloth material of the renderer
	public static void UpdateClothColor(Renderer renderer, int materialIndex, Color32 color)
	{
		Material[] materials = renderer.materials;
		if (0 <= materialIndex && materialIndex < materials.Length)
		{
			materials[materialIndex].color = color;
		}
	}

	// Returns a random index in [0, count) different from the last one when possible, -1 when there is none
	public static int GetNoRepeatingRandom(int lastIndex, int count)
	{
		if (count == 0)
		{
			return -1;
		}
		if (count <= 1)
		{
			return 0;
		}

		int index = Random.Range(0, count - 1);
		if (index >= lastIndex && lastIndex >= 0)
		{
			index++;
		}
		return index;
	}
}

/*
 * Central spawn point that sorts runtime objects into category containers. Each method passes the
 * prefab, a pose and one of five container Transforms (audio, effects, players, projectors, props)
 * to Utils.Instantiate, and a name when one is given.
 */
using UnityEngine;

public class DynamicObjectsController : MonoBehaviour
{
	public Transform audioClips;
	public Transform effects;
	public Transform players;
    public Transform projectors;
    public Transform props;

	internal GameObject InstantiateAudio(GameObject prefab, Vector3 pos, string name)
	{
		return Utils.Instantiate(prefab, pos, Quaternion.identity, audioClips, name);
	}

    /// <summary>
    /// The effect overloads differ only in whether a rotation and a name are supplied; without a
    /// rotation, identity is used.
    /// </summary>
    internal GameObject InstantiateEffect(GameObject prefab, Vector3 position, Quaternion rotation, string name)
    {
        return Utils.Instantiate(prefab, position, rotation, effects, name);
    }

    internal GameObject InstantiateEffect(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Utils.Instantiate(prefab, position, rotation, effects);
    }

    internal GameObject InstantiateEffect(GameObject prefab, Vector3 position, string name)
    {
        return Utils.Instantiate(prefab, position, Quaternion.identity, effects, name);
    }

    /// <summary>
    /// Only the position and rotation of the given transform are used; the object goes to the
    /// players container, not under that transform.
    /// </summary>
    internal PlayerController InstantiatePlayer(GameObject prefab, Transform transform, string name)
    {
        return Utils.Instantiate<PlayerController>(prefab, transform.position, transform.rotation, players, name);
    }

    internal GameObject InstantiateProjector(GameObject prefab, Vector3 position, Quaternion rotation, string name)
    {
        return Utils.Instantiate(prefab, position, rotation, projectors, name);
    }

    /// <summary>
    /// No position or rotation is passed here, so placement is left to what Utils.Instantiate does
    /// with just a prefab and a container.
    /// </summary>
    internal GameObject InstantiateProp(GameObject prefab, string name)
    {
        return Utils.Instantiate(prefab, props, name);
    }

    internal GameObject InstantiateProp(GameObject prefab, Transform transform, string name)
    {
        return Utils.Instantiate(prefab, transform.position, transform.rotation, props, name);
    }

    internal GameObject InstantiateProp(GameObject prefab, Vector3 position, Quaternion rotation, string name)
    {
        return Utils.Instantiate(prefab, position, rotation, props, name);
    }
}

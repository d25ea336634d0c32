/*
 * Holds string constants: three plain names and one slash-separated path.
 */
using UnityEngine;

public class Children : MonoBehaviour {

	public const string AGYO = "Agyo";

    public const string ANIM_SPHERE = "Model/Sphere";

	public const string CAT = "cat1";

	public const string MOUNTED_HEAD = "MountedHead";

}

using UnityEngine;

public class Enums : MonoBehaviour {
}

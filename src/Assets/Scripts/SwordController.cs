/*
 * Holds references to the sword's model, renderer and jump-attack hit point.
 */
using UnityEngine;

public class SwordController : MonoBehaviour
{
	public Transform model;
	public Renderer renderer;
    public Transform jumpAttackHitPoint;
}

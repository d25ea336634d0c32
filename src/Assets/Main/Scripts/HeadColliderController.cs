/*
 * Exposes an inspector-assigned HeadController reference and holds no logic of its own.
 */
using UnityEngine;

public class HeadColliderController : MonoBehaviour
{
    public HeadController headController;
}

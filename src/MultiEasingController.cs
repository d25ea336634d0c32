/*
 * Holds a public array of EasingController references and does nothing else.
 */
using UnityEngine;

public class MultiEasingController : MonoBehaviour
{
    public EasingController[] targets;
}

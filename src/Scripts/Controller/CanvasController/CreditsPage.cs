/*
 * Holds a list of UI Graphic elements set in the Inspector; the class has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsPage : MonoBehaviour {
    public Graphic[] elements;
}

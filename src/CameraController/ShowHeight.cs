/*
 * Keeps a public reference to a PlayerTurnAroundCamera, and its Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowHeight : MonoBehaviour
{
    public PlayerTurnAroundCamera camera;

    void Start()
    {
    }

    void Update()
    {

    }
}

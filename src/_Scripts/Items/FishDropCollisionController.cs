/*
 * Forwards the first contact point of each collision to the linked FishDrop.
 */
using UnityEngine;

public class FishDropCollisionController : MonoBehaviour
{
    public FishDrop fishDrop;

    private void OnCollisionEnter(Collision other)
    {
        fishDrop.FishDropCollided(other.contacts[0].point);
    }
}

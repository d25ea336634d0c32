using UnityEngine;

// A piece of a frozen player's ice cube: it flies off when its part of the cube breaks.
public class IceShard : MonoBehaviour
{
    public float lifeTime = 3f;

    public void Explode(float force, Vector3 explodePos, float radius)
    {
        transform.SetParent(null);

        Rigidbody rigidbody = GetComponent<Rigidbody>();
        rigidbody.isKinematic = false;
        rigidbody.AddExplosionForce(force, explodePos, radius);

        Destroy(gameObject, lifeTime);
    }
}

/*
 * A projectile that removes itself three seconds after Start. On any trigger contact it damages a
 * player model it touches, spawns an explosion that fires 0.1 seconds later under the same
 * thrower, and removes its child named Sphere.
 */
using UnityEngine;

public class Fireball : MonoBehaviour
{
    public int damage = 1;
    public Transform explosion;

    public PlayerController thrownBy
    {
        get;
        private set;
    }

    private void Start()
    {
        Destroy(gameObject, 3);
    }

    private void OnTriggerEnter(Collider other)
    {

        if (other.transform.CompareTag(Constants.PLAYER_MODEL_TAG))
        {
            CharacterHealth characterHealth = other.transform.parent.GetComponent<CharacterHealth>();
            // Player models without a CharacterHealth on the parent take no damage, but they still
            // set off the explosion below.
            if (null != characterHealth)
            {
                characterHealth.ReceiveAttack(thrownBy, damage, transform.position, false, AttackedWith.Explosion);
            }
        }

        Transform currExplosion = Instantiate(explosion, transform.position, Quaternion.identity);
        currExplosion.GetComponent<Explosion>().Explode(thrownBy, .1f);

        Destroy(transform.Find("Sphere").gameObject);
    }
}

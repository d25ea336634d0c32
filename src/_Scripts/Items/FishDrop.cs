/*
 * Fires a fish projectile at a target. Initialize records the thrower and adjusts the target
 * through CollisionHelpers. It turns toward the target, pushes the fish model's rigidbody and
 * attaches a cyan trail. When FishDropCollisionController reports an impact, a pie explosion
 * credited to the thrower is spawned and this object is destroyed.
 */
using UnityEngine;

public class FishDrop : MonoBehaviour
{
    public GameObject fishModel;
    public float timeToLive = 1f;
    internal PlayerController thrownBy;

    private Rigidbody fishRB;
    private EffectManager effectManager;

    private Vector3 sourcePos;
    private Vector3 targetPos;
    private GameObject trailVfx;

    private void Awake()
    {
        effectManager = SceneController.instance.matchController.effectManager;
    }

    internal void Initialize(PlayerController thrownBy, Vector3 target)
    {
        sourcePos = transform.position;
        targetPos = target;
        this.thrownBy = thrownBy;
        CollisionHelpers.FixImpactPointIfApplies(ref targetPos, 30f);

        transform.LookAt(targetPos);

        fishRB = fishModel.GetComponent<Rigidbody>();
        // The impulse grows with distance: a target 5 units away gives an impulse of magnitude 20.
        fishRB.AddForce((targetPos - sourcePos) * 4, ForceMode.Impulse);

        trailVfx = effectManager.SpawnSuicideFishTrailEffect(sourcePos, Color.cyan);
        // Parenting the trail to the model lets it follow the moving rigidbody.
        trailVfx.transform.parent = fishModel.transform;

        GameManager.instance.audioManager.PlaySfx(Assets.fx.fishFlying, transform.position);

    }

    internal void FishDropCollided(Vector3 position)
    {
        // The effect spawns at this root transform, while the contact point is passed separately
        // to Explode.
        GameObject pieExplosion = effectManager.SpawnPieExplosion(transform.position);
        var explosion = pieExplosion.GetComponent<Explosion>();
        explosion.Explode(thrownBy, position);
        DestroyFishDrop();
    }

    private void DestroyFishDrop()
    {
        Destroy(gameObject);
    }

}

using UnityEngine;

// A crow Badb sends after a player who moved: it flies to the player and kills it on arrival.
public class Crow : MonoBehaviour
{
    public float speed = 15f;
    public float hitDistance = 0.75f;
    public float lifeTime = 5f;

    private PlayerController target;
    private EffectManager effectManager;
    private GameObject trail;
    private float destroyTime;

    private void Awake()
    {
        effectManager = SceneController.instance.matchController.effectManager;
    }

    internal void Initialize(PlayerController target)
    {
        this.target = target;
        destroyTime = Time.time + lifeTime;

        trail = effectManager.SpawnCrowTrailEffect(transform.position, target.playerColor);
        trail.transform.parent = transform;
    }

    private void Update()
    {
        if (target == null || Time.time > destroyTime)
        {
            Destroy(gameObject);
            return;
        }

        Vector3 targetPos = target.model.position + Vector3.up;
        transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
        transform.LookAt(targetPos);

        if ((targetPos - transform.position).sqrMagnitude <= hitDistance * hitDistance)
        {
            Hit();
        }
    }

    private void Hit()
    {
        target.characterHealth.Die(AttackedWith.BadbCrows);

        effectManager.SpawnBadbCrowExplosion(transform.position);
        GameManager.instance.audioManager.PlaySfx(Assets.fx.crowImpact, transform.position);

        Destroy(gameObject);
    }
}

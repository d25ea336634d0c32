/*
 * Base class for every item. Awake caches the audio, effect and stats managers from the global
 * controllers. Subclasses call InitializeItem to set their type and fetch their setup from
 * Database. The activation, use, charge and explosion hooks do nothing by default. thrownBy holds
 * the player who gets credit for the item's effects.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public Transform carryPoint;

    /// <summary>
    /// Stays null until InitializeItem runs; ExplosiveArtifact reads chargeTime and
    /// timeToWaitBeforeExplode from it.
    /// </summary>
    internal ItemSetup itemSetup;
    internal PlayerController thrownBy;
    protected AudioManager audioManager;
    protected EffectManager effectManager;
    protected StatsManager statsManager;

    public ItemType itemType { get; protected set; }

    protected virtual void Awake()
    {
        audioManager = GameManager.instance.audioManager;
        effectManager = SceneController.instance.matchController.effectManager;
        statsManager = GameManager.instance.statsManager;
    }

    internal virtual void Initialize(PlayerController playerController)
    {
        thrownBy = playerController;
    }

    internal virtual void Activate()
    {

    }

    internal virtual void ExecuteImmediately()
    {

    }

    internal virtual void Use(PlayerController playerController, Vector3 position, Quaternion rotation, float value = 0.0f)
    {

    }

    internal virtual void DoChargedEffect()
    {

    }

    internal virtual void DoPreExplosionEffect()
    {

    }

    internal virtual void DoExplosionEffect()
    {

    }

    /// <summary>
    /// Subclasses call this from Awake after base.Awake, so itemType and itemSetup are ready before
    /// any other hook runs.
    /// </summary>
    protected virtual void InitializeItem(ItemType itemType)
    {
        this.itemType = itemType;
        itemSetup = Database.instance.GetItemSetup(itemType);
    }

}

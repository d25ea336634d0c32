/*
 * The Agyo artifact starts its ExplosiveArtifact timer as soon as a carrier receives it in
 * Initialize, not when it lands. While it charges, Update fades its materials toward red and ramps
 * up their emission. The explosion frees the carrier's item slot if it is still held, spawns an
 * Agyo wave credited to the last thrower, and removes the artifact through ProjectileManager.
 * Throwing it clears the carrier, so a mid-air explosion leaves the thrower's slot alone.
 */
using UnityEngine;

public class ThrowableAgyoArtifact : ThrowableItem
{
    /// <summary>
    /// At 1.0, emission goes from black to full red in about one second.
    /// </summary>
    private const float COLOR_LERP_SPEED = 1.0f;

    /// <summary>
    /// Set in Initialize and cleared in Use, so it is non-null only while a player holds the item.
    /// </summary>
    private PlayerController itemCarrier;
    private ExplosiveArtifact controller;
    private float emission;
    private Renderer renderer;
    private Color lerpToColor = Color.red;

    protected override void Awake()
    {
        base.Awake();

        InitializeItem(ItemType.AgyoArtifact);

        controller = GetComponent<ExplosiveArtifact>();
        renderer = GetComponentInChildren<Renderer>();
    }

    protected override void Update()
    {
        base.Update();

        // The controller is null when the object has no ExplosiveArtifact.
        if (controller == null)
        {
            return;
        }

        if (controller.IsCharging())
        {
            UpdateMaterials();
        }
    }

    /// <summary>
    /// Unlike the other artifacts, this does not start the controller, because the timer already
    /// started in Initialize.
    /// </summary>
    internal override void Activate()
    {
        base.Activate();
    }

    internal override void ExecuteImmediately()
    {
        base.ExecuteImmediately();

        DoExplosionEffect();
    }

    internal override void DoChargedEffect()
    {
        effectManager.SpawnItemAgyoCharged(transform);
    }

    internal override void DoExplosionEffect()
    {
        audioManager.PlaySfx(Assets.fx.explosionMedium, transform.position);

        // If it explodes in hand, the holder's slot is released before this object goes away.
        if (itemCarrier != null) itemCarrier.useItem.UnassignItem();

        GameObject agyoExplosion = effectManager.SpawnItemAgyoExplosion(transform.position);

        var wave = agyoExplosion.GetComponentInChildren<AgyoWave>();
        wave.SetLastCarrier(thrownBy);
        wave.BlowUp();

        DestroySilently();
    }

    internal override void Initialize(PlayerController playerController)
    {
        base.Initialize(playerController);

        itemCarrier = playerController;
        controller.Activate(this);
    }

    internal override void Use(PlayerController thrownBy, Vector3 position, Quaternion rotation, float throwCharge)
    {
        audioManager.PlaySfx(Assets.fx.throwPie, transform.position);

        Throw(thrownBy, throwCharge, position, rotation);

        itemCarrier = null;
    }

    private void UpdateMaterials()
    {
        Material material = renderer.materials[ 0 ];
        // Each frame lerps from the current colour, so the colour approaches red gradually and
        // never overshoots.
        Color color = Color.Lerp(material.color, lerpToColor, Time.deltaTime * COLOR_LERP_SPEED);

        // At 60 fps emission rises by about 0.0167 per frame and is clamped at 1 after about 60
        // frames.
        emission += Time.deltaTime * COLOR_LERP_SPEED;
        emission = Mathf.Clamp01(emission);

        Color emissionColor = Color.Lerp(Color.black, Color.red, emission);

        // The same colour and emission are written to every material on the renderer.
        for (int materialIndex = 0; materialIndex < renderer.materials.Length; materialIndex += 1)
        {
            renderer.materials[ materialIndex ].color = color;
            renderer.materials[ materialIndex ].SetColor("_EmissionColor", emissionColor);
        }

    }

}

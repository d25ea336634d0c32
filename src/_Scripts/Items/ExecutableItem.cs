using UnityEngine;

// An item the player raises and sets off where it stands: it charges, then explodes.
public class ExecutableItem : Item
{
    private float chargedTime = float.MaxValue;
    private float explosionTime = float.MaxValue;

    protected virtual void Update()
    {
        if (chargedTime < Time.time)
        {
            chargedTime = float.MaxValue;
            DoChargedEffect();
            explosionTime = Time.time + itemSetup.timeToWaitBeforeExplode;
        }
        else if (explosionTime < Time.time)
        {
            explosionTime = float.MaxValue;
            DoPreExplosionEffect();
            DoExplosionEffect();
        }
    }

    internal override void Use(PlayerController playerController, Vector3 position, Quaternion rotation, float value = 0.0f)
    {
        thrownBy = playerController;
        transform.SetParent(null);
        transform.SetPositionAndRotation(position, rotation);

        chargedTime = Time.time + itemSetup.chargeTime;
    }
}

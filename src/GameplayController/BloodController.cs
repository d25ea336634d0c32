/*
 * Spawns blood effects for a player hit by certain sword attacks, when blood is enabled in the
 * game settings. SetBlood supplies the fountain and puddle prefabs. OnPlayerInitialized takes the
 * settings, health and spawn spots from the player controller, and it must run before either Show
 * method. The fountain is parented to its spot and only one exists at a time, while the puddle is
 * placed on the ground below its spot through DynamicObjectsController. Restart removes the
 * fountain.
 */
using UnityEngine;

public class BloodController : PlayerChildMono
{
    const float BLOOD_POOL_YMARGIN = 0.01f;
    GameObject bloodFountainEffect;
    GameObject bloodFountainInstance;
    Transform bloodFountainSpot;

    GameObject bloodPoolEffect;
    Transform bloodPoolSpot;

    LayerMask vfxLayerMask;

    DynamicObjectsController dynamicObjects;

    CharacterHealth charHealth;
    GameSettings gameSettings;

    private void Start()
    {
        int decalLayer = LayerMask.NameToLayer("GroundCollision");
        // Bit mask holding only the GroundCollision layer, so the puddle raycast ignores every
        // other layer.
        vfxLayerMask = 1 << decalLayer;
    }

    protected override void Awake()
    {
        base.Awake();
        dynamicObjects = FindObjectOfType<DynamicObjectsController>();
    }

    protected override void OnPlayerInitialized()
    {
        gameSettings = GameManager.instance.gameSettings;
        charHealth = playerController.characterHealth;
        bloodFountainSpot = playerController.bloodFountainSpot;
        bloodPoolSpot = playerController.bloodPoolSpot;
    }

    public void SetBlood(GameObject bloodFountainEffectPrefab, GameObject bloodPuddleEffectPrefab)
    {
        bloodFountainEffect = bloodFountainEffectPrefab;
        bloodPoolEffect = bloodPuddleEffectPrefab;
    }

    public void ShowBloodFountain()
    {
        if(gameSettings.general.blood == false)
        {
            return;
        }

        if(bloodFountainEffect == null)
        {
            return;
        }

        if (DoesCauseBloodFountain(charHealth.attackedWith))
        {
            // Removing the previous fountain first keeps at most one fountain per character.
            StopBloodFountain();
            bloodFountainInstance = Instantiate(bloodFountainEffect, bloodFountainSpot.position, bloodFountainSpot.rotation);
            // Parenting after spawning at the spot's pose keeps that world pose and makes the
            // fountain move with the spot.
            bloodFountainInstance.transform.SetParent(bloodFountainSpot);
        }
    }

    public void ShowBloodPool()
    {
        if (gameSettings.general.blood == false)
        {
            return;
        }

        if (bloodPoolEffect == null)
        {
            return;
        }

        if (DoesCauseBloodPool(charHealth.attackedWith))
        {
            RaycastHit hitInfo;
            // Casts straight down up to 100 units; if no ground is hit in range, no puddle is
            // made.
            if (Physics.Raycast(bloodPoolSpot.position, -Vector3.up, out hitInfo, 100, vfxLayerMask))
            {
                // Drops from the spot to the hit point and lifts by the margin. A spot at y 1.2
                // with hit distance 1.2 gives y 0.01, just above the ground.
                Vector3 pos = bloodPoolSpot.position + new Vector3(0, -hitInfo.distance + BLOOD_POOL_YMARGIN, 0);
                // Name built from the player number and character name; player 2 gives
                // BloodPuddle_2_ followed by the character's name.
                string name = string.Format("BloodPuddle_{0}_{1}", playerController.playerNumber, playerController.character.name);

                dynamicObjects.InstantiateEffect(bloodPoolEffect, pos, bloodPoolSpot.rotation, name);
            }
        }
    }

    public void StopBloodFountain()
    {
        if (bloodFountainInstance != null)
        {
            // DestroyImmediate removes the fountain at once rather than at frame end, so a new one
            // can replace it in the same frame.
            DestroyImmediate(bloodFountainInstance);
            bloodFountainInstance = null;
        }
    }

    public void Restart()
    {
        StopBloodFountain();
    }

    //
    // Private
    //
    private bool DoesCauseBloodPool(AttackedWith with)
    {
        // The pool and fountain checks accept the same three sword attacks, and any other
        // AttackedWith value shows no blood.
        return with == AttackedWith.SwordSlashAttack
            || with == AttackedWith.SwordSlideAttack
            || with == AttackedWith.SwordJumpAttack;
    }

    private bool DoesCauseBloodFountain(AttackedWith with)
    {
        return with == AttackedWith.SwordSlashAttack
            || with == AttackedWith.SwordSlideAttack
            || with == AttackedWith.SwordJumpAttack;
    }
}

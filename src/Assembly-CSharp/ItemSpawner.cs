/*
 * Spawns one item at a time at spawnPos, picked at random from the configured item types, and
 * makes it bob and spin every frame. When a player touches the trigger and their useItem accepts
 * the item, it is handed over and removed, and a respawn time is set by the spawn frequency. If
 * useItem refuses it, the item shakes briefly instead. hasItem, currItemType and nextItemSpawn
 * track the state: item present, or waiting for a set time. itemTypes must be filled through
 * SetupItems or AddItemType before Start, or nothing ever spawns.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSpawner : MonoBehaviour, IRestartable
{
    #region Const Variables

    /// <summary>
    /// Degrees per second of Y rotation; at 90 the item turns once every 4 seconds.
    /// </summary>
    const float ROTATION_SPEED = 90.0f;
    /// <summary>
    /// Vertical bob amplitude: Y swings between spawnPosY - 0.5 and spawnPosY + 0.5, one cycle
    /// about every 6.28 seconds.
    /// </summary>
    const float FLOATING_STRENGTH = 0.5f;

    /// <summary>
    /// Shake adds sin(time * 35) * 0.15 to X, about 5.6 wiggles per second within ±0.15 units.
    /// </summary>
    const float SHAKE_SPEED = 35.0f;
    const float SHAKE_AMPLITUDE = 0.15f;

    /// <summary>
    /// Seconds from a grab to the next spawn, chosen by GetSpawnFrequency from frequency.
    /// </summary>
    const int SlowestFrequencyAmount = 20;
    const int MediumFrequencyAmount = 10;
    const int FastFrequencyAmount = 5;

    #endregion

    #region Public Variables

    public Transform spawnPos;

    public bool isShaking;

    #endregion

    #region Private Variables   
    
    AudioManager audioManager;

    bool hasItem;
    /// <summary>
    /// float.MaxValue means no spawn is pending; only a grab sets a real time for Update to reach.
    /// </summary>
    float nextItemSpawn = float.MaxValue;        

    ItemType currItemType = ItemType.None;

    GameObject item;
    GameObject itemAvailableEffect;

    ItemsSetup itemsSetup;
    EffectManager effectManager;
    List<ItemType> itemTypes = new List<ItemType>();

    /// <summary>
    /// Cached in Awake; UpdateItemPosition sets the item's world position from these each frame, so
    /// moving spawnPos later does not move the floating item.
    /// </summary>
    float spawnPosX, spawnPosY, spawnPosZ;

    SpawnFrequency frequency = SpawnFrequency.Medium;

    #endregion

    #region MonoBehaviour Methods
    
    void Awake()
    {
        audioManager = GameManager.instance.audioManager;
        effectManager = SceneController.instance.matchController.effectManager;
        itemsSetup = Database.instance.items;

        spawnPosX = spawnPos.transform.position.x;
        spawnPosY = spawnPos.transform.position.y;
        spawnPosZ = spawnPos.transform.position.z;
    }

	void OnDestroy()
    {
		Destroy(item);
	}

    /// <summary>
    /// Touches are ignored while empty; the collider tagged PlayerModel must sit directly under the
    /// PlayerController object, since its parent is searched.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (!hasItem)
            return;

        if (other.transform.CompareTag("PlayerModel"))
        {
            PlayerController g = other.transform.parent.GetComponent<PlayerController>();

            if (g.useItem.CanGrabIt(currItemType))
            {
                audioManager.PlaySfx(Assets.fx.itemGrabbed, transform.position);
                g.useItem.AssignItem(currItemType, -1);
                hasItem = false;
                currItemType = ItemType.None;
                // Starts the respawn countdown, e.g. Medium grabbed at t = 30 respawns on the
                // first frame at or after t = 40.
                nextItemSpawn = Time.time + GetSpawnFrequency();

                Destroy(itemAvailableEffect);
                Destroy(item);

                effectManager.SpawnItemGrabbed(transform);
            }
            else
            {
                audioManager.PlaySfx(Assets.fx.itemCannotBeGrabbed, transform.position);
                // Refused grab shakes for 0.5 s; StopShaking is called by name through Invoke, so
                // renaming it silently ends the reset.
                isShaking = true;
                Invoke("StopShaking", 0.5f);
            }
        }
    } 

    /// <summary>
    /// Silent first spawn; if itemTypes is still empty here nothing spawns, and with nextItemSpawn
    /// left at float.MaxValue nothing does until Restart.
    /// </summary>
    void Start()
    {
        SpawnItem(false);
    }

    void StopShaking()
    {
        isShaking = false;
    }

    void Update()
    {
        UpdateItemPosition();

        if (nextItemSpawn <= Time.time)
        {
            SpawnItem();
        }
    }

    public void Restart()
    {
        SpawnItem(false);
    }

    internal void AddItemType(ItemType itemType)
    {
        itemTypes.Add(itemType);
    }

    internal bool HasItem()
    {
        return hasItem;
    }

    /// <summary>
    /// Appends to itemTypes, so repeated calls or mixing with AddItemType add duplicates, which
    /// raises those types' chance in the random pick.
    /// </summary>
    internal void SetupItems(ItemSpawnerConfig config)
    {
        frequency = config.frequency;
        if(config.agyo) {
            itemTypes.Add(ItemType.AgyoArtifact);
        }
        if(config.bastet) {
            itemTypes.Add(ItemType.BastetArtifact);
        }
        if(config.namazu) {
            itemTypes.Add(ItemType.NamazuArtifact);
        }
        if(config.pie) {
            itemTypes.Add(ItemType.Pie);
        }
        if(config.skadi) {
            itemTypes.Add(ItemType.SkadiArtifact);
        }
        if(config.tezca) {
            itemTypes.Add(ItemType.TezcaArtifact);
        }
        if(config.zeus) {
            itemTypes.Add(ItemType.ZeusArtifact);
        }
    }
    #endregion

    #region Private Methods

    private ItemSetup GetRandomItemToSpawn()
    {
        // Integer Range excludes the upper bound, giving a uniform index; SpawnItem has already
        // ensured the list is not empty.
        int index = UnityEngine.Random.Range(0, itemTypes.Count);
        return itemsSetup.GetItemSetup(itemTypes[index]);
    }

    bool HasFlag(ItemType a, ItemType b)
    {
        return (a & b) == b;
    }

    int GetSpawnFrequency()
    {
        // A frequency outside the three cases keeps int.MaxValue, which pushes the next spawn out
        // of reach.
        int frequencyAmount = int.MaxValue;
        switch (frequency)
        {
            case SpawnFrequency.Slow:
                frequencyAmount = SlowestFrequencyAmount;
                break;
            case SpawnFrequency.Medium:
                frequencyAmount = MediumFrequencyAmount;
                break;
            case SpawnFrequency.Fast:
                frequencyAmount = FastFrequencyAmount;
                break;
        }

        return frequencyAmount;
    }

    private void SpawnItem(bool playSoundOnSpawn = true)
    {
        if (hasItem)
            return;

        if (itemTypes.Count == 0)
            return;

        ItemSetup item = GetRandomItemToSpawn();

        this.item = Utils.Instantiate(item.itemModel, spawnPos.position, spawnPos.rotation, spawnPos, item.name);
        hasItem = true;
        currItemType = item.itemType;
        // Clears the pending time so Update does not respawn until the next grab sets it again.
        nextItemSpawn = float.MaxValue;

        if (playSoundOnSpawn)
        {
            audioManager.PlaySfx(Assets.fx.itemSpawned, transform.position);
        }

        effectManager.SpawnItemSpawning(transform);
        // Kept so OnTriggerEnter can destroy this lingering effect on grab; the spawning effect is
        // not tracked.
        itemAvailableEffect = effectManager.SpawnItemAvailable(transform);
    }

    private void UpdateItemPosition()
    {
        if (!hasItem)
            return;

        if (isShaking)
        {
            item.transform.SetPositionAndRotation(new Vector3(spawnPosX + Mathf.Sin(Time.time * SHAKE_SPEED) * SHAKE_AMPLITUDE,
                                              spawnPosY + Mathf.Sin(Time.time) * FLOATING_STRENGTH,
                                              spawnPosZ),
                                              Quaternion.Euler(0, Time.time * ROTATION_SPEED, 0));
        }
        else
        {
            item.transform.SetPositionAndRotation(new Vector3(spawnPosX,
                                          spawnPosY + Mathf.Sin(Time.time) * FLOATING_STRENGTH,
                                          spawnPosZ),
                                          Quaternion.Euler(0, Time.time * ROTATION_SPEED, 0));
        }
    }

    #endregion
}

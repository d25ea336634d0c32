/*
 * A spawn marker with "Player" and "Base" children, which are found in Awake. Spawn puts the model
 * for a player type at the Base child, parents it here and tints its center. PlaySpawnpointEffects
 * then fades that model if it has a fader and plays the spawn sound at the base.
 */
using UnityEngine;

[System.Serializable]
public class SpawnPoint : MonoBehaviour
{
    internal Transform playerSpawnTransform;
    internal Transform baseSpawnTransform;

    private Database database;
    private ColorFader spawnFader;
    const float FADE_SPEED = 1f;
    const int FADE_COUNT = 1;


    void Awake()
    {
        // Transform.Find returns null if no child has this name, and Spawn returns early when Base
        // is missing.
        this.playerSpawnTransform = this.transform.Find("Player");
        this.baseSpawnTransform   = this.transform.Find("Base");
        this.database             = Database.instance;
    }

    GameObject GetSpawnModel(PlayerType playerType)
    {
        SpawnModelsSetup spawnModels = database.spawnModels;
        return spawnModels.GetSpawnModelSetup(playerType).model;
    }

    internal void Spawn(PlayerType playerType, Color color)
    {
        if (this.baseSpawnTransform == null)
            return;

        GameObject modelPrefab = GetSpawnModel(playerType);
        // If no model is set up for this player type, nothing is spawned and spawnFader keeps its
        // previous value.
        if (modelPrefab == null)
            return;

        GameObject model = Instantiate(modelPrefab, baseSpawnTransform.position, baseSpawnTransform.rotation);
        model.transform.SetParent(this.transform);
        spawnFader = model.GetComponent<ColorFader>();

        // The model must contain a "Model/Center" path, or the next line fails.
        Transform spot = model.transform.Find("Model/Center");
        Renderer rdr = spot.GetComponent<Renderer>();
        // Renderer.material gives this renderer its own material copy, so the color affects only
        // this model.
        rdr.material.color = color;
    }

    public void PlaySpawnpointEffects()
    {
        // The fader is null if Spawn never created a model or the model has no ColorFader, and
        // then only the sound plays.
        if (spawnFader != null)
            spawnFader.FadeSequence(FADE_SPEED, FADE_COUNT);

        GameManager.instance.audioManager.PlaySfx(Assets.fx.spawn, baseSpawnTransform.position);
    }
}

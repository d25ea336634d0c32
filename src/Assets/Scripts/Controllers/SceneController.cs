/*
 * Sets up the per-scene match objects: the first SceneController to wake becomes the shared
 * instance and, for playable scenes, picks a match type, spawns that type's match controller
 * prefab as its child and builds the matching HUD. The match type comes from MatchSettings, except
 * that character select always uses CLS, and both prefabs come from the Database setup for that
 * type.
 */
using UnityEngine;

public class SceneController : MonoBehaviour
{
    // PUBLIC MEMBERS //

    public static SceneController instance;
    public SceneType sceneType;
    public Spawner spawner;

    // PROPERTIES //

    public HUDController hudController { get; private set; }

    internal MatchController matchController;

    // PRIVATE METHODS //

    protected void Awake()
    {
        // Only the first controller registers and initializes; any later one skips setup entirely.
        if (instance == null)
        {
            instance = this;
            instance.InitializeInstance();
        }
    }

    public bool IsPlayable()
    {
        return sceneType != SceneType.UI;
    }

    private void InitializeInstance()
    {
        // UI scenes get no match controller or HUD.
        if (!IsPlayable())
        {
            return;
        }

        // Character select ignores the configured match type and always uses CLS.
        MatchType type = sceneType == SceneType.CharacterSelect ? MatchType.CLS : MatchSettings.instance.matchType;
        MatchTypeSetup matchTypeSetup = Database.instance.GetMatchTypeSetup(type);

        // Instantiate the match controller.
        InstantiateMatchController(matchTypeSetup.matchControllerPrefab);

        // Instantiate the match specific HUD.
        switch (type)
        {
            // KOH picks between two HUD prefabs by timer type; CLS matches no case, so
            // hudController stays null in character select.
            case MatchType.KOH:
                KOHTimerType timerType = MatchSettings.instance.kohTimerType;
                if (timerType == KOHTimerType.GameTime)
                {
                    hudController = Utils.InstantiateHUD(matchTypeSetup.hudPrefab);
                }
                else
                {
                    hudController = Utils.InstantiateHUD(matchTypeSetup.hud2Prefab);
                }
                break;
            case MatchType.TRI:
                hudController = ((MatchController_Trials)matchController).InstantiateHUD();
                break;
            case MatchType.CTH:
            case MatchType.LMS:
            case MatchType.HHS:
                hudController = Utils.InstantiateHUD(matchTypeSetup.hudPrefab);
                break;
        }
    }

    private void InstantiateMatchController(GameObject matchControllerPrefab)
    {
        GameObject go = Instantiate(matchControllerPrefab);
        go.name = "MatchController";
        // Parenting ties the match controller's lifetime to this scene controller.
        go.transform.SetParent(transform);
    }
}

/*
 * Owns a player's world-space UI: pie and circle projectors at the model, a power bar and, for
 * non-CPU players, a player icon. Initialize creates them through the DynamicObjectsController
 * that OnPlayerInitialized looks up, so that lookup must happen first, and everything then starts
 * hidden. Restart and ShowUI turn the UI on, and HideUI turns it off on death or celebration.
 * Update refreshes the projectors for every player, and the throw bar and icon timers only for
 * human players. The created objects live apart from this one and are destroyed in OnDestroy.
 */
using UnityEngine;

public class CharacterUIController : PlayerMono {

    // PRIVATE VARIABLES

    // components

    private PlayerAnimatorState animState;
    private DynamicObjectsController dynamicObjects;
    private LocomotionController locomotion;
    private PhysController physController;
    private UseItem useItem;
    private UseHead useHead;

    private CharacterCircleProjectorController circleProjector;
    private PieProjectorController pieProjector;
    private PowerBar powerBar;
    private PlayerIcon playerIcon;

    // private properties

    private float iconHiddenTime;
    /// <summary>
    /// Time.time after which a showing icon hides.
    /// </summary>
    private float iconNextHideTime;

    private bool showingUI;
    private bool showingIcon;

    /// <summary>
    /// Time.time before which ShowIcon will not restart the icon object again.
    /// </summary>
    private float iconNextAnimTime;

    /// <summary>
    /// True only when Initialize added projectors; every projector call checks it because the
    /// projector fields stay null otherwise.
    /// </summary>
    private bool hasProjectors;

    // CONSTANTS

    private const float ICON_HIDDEN_DURATION = 10f;
    private const float ICON_SHOWING_DURATION = 10f;
    private const float ICON_ANIM_DURATION = 1f;
    /// <summary>
    /// Jump distance at which the projectors shrink to zero size.
    /// </summary>
    private const float DROP_ATTACK_MAX_DISTANCE = 3f;

    // LIFE CYCLE

    protected override void Awake() {
        base.Awake();
    }

    private void OnDestroy() {
        // The projectors, power bar and icon are separate objects, so they must be destroyed
        // explicitly.
        if (hasProjectors) {
            Destroy(circleProjector.gameObject);
            Destroy(pieProjector.gameObject);
        }
        Destroy(powerBar.gameObject);
        if (playerIcon != null) {
            Destroy(playerIcon.gameObject);
        }
    }

    private void Update() {
        // The icon is created for every non-CPU player but updated only for Human players.
        if (playerController.playerType == PlayerType.Human) {
            UpdatePlayerIcon();
            UpdateThrowBar();
        }

        UpdateProjectors();
    }

    // CLASS METHODS

    // Public Methods

    internal void ShowUI() {
        // The icon is hidden even when showing the UI; UpdatePlayerIcon brings it back later.
        showingUI = true;

        if (hasProjectors) {
            circleProjector.gameObject.SetActive(true);
            pieProjector.gameObject.SetActive(true);
        }
        powerBar.gameObject.SetActive(true);
        if (playerIcon != null) {
            HideIcon();
        }
    }

    internal void HideUI() {
        showingUI = false;
        if (hasProjectors) {
            circleProjector.gameObject.SetActive(false);
            pieProjector.gameObject.SetActive(false);
        }
        powerBar.gameObject.SetActive(false);
        if (playerIcon != null) {
            HideIcon();
        }
    }

    /// <summary>
    /// Ends with HideUI, so all elements stay inactive until Restart calls ShowUI.
    /// </summary>
    internal void Initialize(PlayerController player, PlayerNumber playerNumber, Transform model, Transform head, Color color, bool addProjectors = true) {
        if (player.playerType != PlayerType.CPU) {
            InstantiatePlayerIcon(player, playerNumber, color, model, head);
        }
        if (addProjectors) {
            hasProjectors = true;
            InstantiatePie(playerNumber, color, model);
            InstantiateCircle(playerNumber, color, model);
        }
        InstantiatePowerBar(playerNumber, color, model, head);
        HideUI();
    }

    internal void ModifyProjectorsSizeBy(float amount) {
        if (hasProjectors) {
            circleProjector.ModifySize(amount);
            pieProjector.ModifySize(amount);
        }
    }

    internal void SetProjectorsColor(Color color) {
        if (hasProjectors) {
            pieProjector.SetColor(color);
            circleProjector.SetColor(color);
        }
    }

    internal void RestoreProjectorsSize() {
        if (hasProjectors) {
            circleProjector.RestoreProjectSize();
            pieProjector.RestoreProjectSize();
        }
    }

    internal void RestoreProjectorsColor() {
        if (hasProjectors) {
            pieProjector.RestoreColor();
            circleProjector.RestoreColor();
        }
    }

    // Private Methods

    internal void Restart() {
        // Empties the power bar and syncs the pie count with items held before showing the UI.
        powerBar.fill = 0f;

        if (hasProjectors) {
            pieProjector.SetNumOfPies(useItem.numHeld);
        }

        ShowUI();

        RestoreProjectorsSize();
    }

    /// <summary>
    /// The icon shows while the current action asks for it, hides ten seconds after the last show,
    /// and reappears after more than ten seconds of continuous idling; any non-idle frame resets
    /// that count.
    /// </summary>
    private void UpdatePlayerIcon() {
        if (playerIcon == null) {
            return;
        }

        if (!showingUI) {
            return;
        }

        if (locomotion.actionData.showIcon) {
            ShowIcon();
        }
        else {
            if (showingIcon) {
                if (Time.time > iconNextHideTime) {
                    HideIcon();
                }
            }
            else {
                if (animState.IsIdle()) {
                    iconHiddenTime += Time.deltaTime;
                    if (iconHiddenTime > ICON_HIDDEN_DURATION) {
                        ShowIcon();
                    }
                }
                else {
                    iconHiddenTime = 0f;
                }
            }
        }
    }

    /// <summary>
    /// A held head takes priority; the item use percent applies only without a head and with at
    /// least one item held.
    /// </summary>
    private void UpdateThrowBar() {
        float throwPower = 0f;
        if (useHead.holding) {
            throwPower = useHead.GetThrowPercent();
        }
        else if (useItem.numHeld > 0) {
            throwPower = useItem.GetUsePercent();
        }

        powerBar.fill = throwPower;
    }

    /// <summary>
    /// Runs every frame, so the pie count and circle style follow the held items and head without
    /// separate events.
    /// </summary>
    private void UpdateProjectors() {
        if (!hasProjectors) {
            return;
        }

        pieProjector.SetNumOfPies(useItem.numHeld);

        if (useHead.holding) {
            circleProjector.ShowFillCircle();
        }
        else {
            circleProjector.ShowCircle();
        }

        // drop attack projector normal shrink if jumping
        if (physController.IsOnJumpState()) {
            var jump = physController.jumpPhysState;
            float jumpDistance = jump.GetJumpDistance();
            // Example: a jump distance of 1.5 gives percent 0.5 and size 0.5; 3 or more gives size
            // 0.
            float percent = Mathf.Clamp01(jumpDistance / DROP_ATTACK_MAX_DISTANCE);
            float size = 1f - percent;

            circleProjector.SetScale(size);
            pieProjector.SetScale(size);
        }
    }

    private void InstantiatePlayerIcon(PlayerController player, PlayerNumber playerNumber, Color color, Transform model, Transform head) {
        var playerIconResource = Assets.proj.playerIcon;
        // Objects are named by player number so each player's UI can be told apart in the scene.
        string name = "PlayerIcon_" + playerNumber;
        var iconObj = dynamicObjects.InstantiateProjector(playerIconResource, Vector3.zero, Quaternion.identity, name);
        playerIcon = iconObj.GetComponent<PlayerIcon>();
        playerIcon.Init(player, playerNumber, head, model, color);
    }

    private void InstantiatePowerBar(PlayerNumber playerNumber, Color color, Transform model, Transform head) {
        string name = "PowerBar_" + playerNumber;
        var powerBarObj = dynamicObjects.InstantiateProjector(Assets.proj.powerBar, Vector3.zero, Quaternion.identity, name);
        powerBar = powerBarObj.GetComponent<PowerBar>();
        powerBar.Init(model, head, color);
    }

    private void InstantiatePie(PlayerNumber playerNumber, Color color, Transform target) {
        var pieProjector = Assets.proj.pieProjector;
        string name = "ProjectorPie_" + playerNumber;
        // The pie keeps the prefab's rotation and sits 0.6 forward of the target; the circle uses
        // the target's rotation and no offset.
        var projObject = dynamicObjects.InstantiateProjector(pieProjector, target.position, pieProjector.transform.rotation, name);
        this.pieProjector = projObject.GetComponent<PieProjectorController>();
        this.pieProjector.Init(target, new Vector3(0f, 0f, 0.6f), color);
    }

    private void InstantiateCircle(PlayerNumber playerNumber, Color color, Transform target) {
        var circleProjector = Assets.proj.circleProjector;
        string name = "ProjectorCircle_" + playerNumber;
        var circleProjObject = dynamicObjects.InstantiateProjector(circleProjector, target.position, target.rotation, name);
        this.circleProjector = circleProjObject.GetComponent<CharacterCircleProjectorController>();
        this.circleProjector.Init(target, Vector3.zero, color);
    }

    protected override void OnPlayerInitialized() {
        animState = playerController.animState;
        locomotion = playerController.locomotionController;
        physController = playerController.physController;
        useHead = playerController.useHead;
        useItem = playerController.useItem;
        dynamicObjects = FindObjectOfType<DynamicObjectsController>();
    }

    /// <summary>
    /// Resetting the timers makes the idle count start from zero after each hide.
    /// </summary>
    private void HideIcon() {
        playerIcon.Disappear();

        iconHiddenTime = 0f;
        iconNextHideTime = 0f;
        showingIcon = false;
    }

    /// <summary>
    /// ShowIcon may be called every frame while an action asks for the icon; the object is toggled
    /// off and on at most once per ICON_ANIM_DURATION, and each call pushes the hide time ten
    /// seconds ahead.
    /// </summary>
    private void ShowIcon() {
        showingIcon = true;

        if (Time.time > iconNextAnimTime) {
            playerIcon.gameObject.SetActive(false);
            iconNextAnimTime = Time.time + ICON_ANIM_DURATION;
        }

        playerIcon.gameObject.SetActive(true);
        iconNextHideTime = Time.time + ICON_SHOWING_DURATION;
    }
}

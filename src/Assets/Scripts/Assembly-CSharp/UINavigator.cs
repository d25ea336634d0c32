/*
 * Base class for menu cursors that poll input every frame. Once SetPlayerInput and
 * InitializeNavigator have run, Update feeds the stick through ProcessAxis, which keeps the
 * stronger axis and calls the PositionUp, Down, Left and Right hooks. It also feeds the submit and
 * escape buttons to AcceptPressed and CancelPressed. Subclasses supply IsAtPosition and UpdateUI
 * and override the hooks. checkInputs and window focus gate all of this, and MovePositionTo
 * changes the current and previous position together and refreshes the UI.
 */
using UnityEngine;
using UnityEngine.UI;

using Rewired;

public abstract class UINavigator<HightlightableSection> : MonoBehaviour {
    protected AudioManager audioManager;

    protected HightlightableSection currPosition;
    protected HightlightableSection defaultPosition;
    protected HightlightableSection lastPosition;
    /// <summary>
    /// Null when SetPlayerInput received -1. In that case the axis comes from InputUtils and
    /// buttons are not read.
    /// </summary>
    protected Rewired.Player player;

    private bool inputInitialized;
    private bool positionInitialized;
    /// <summary>
    /// Whether the stick was off-centre last frame, so that a fresh push fires at once.
    /// </summary>
    private bool wasHeld;

    private float currTimeCheck;
    /// <summary>
    /// Seconds the stick has been held since the last fired move; a repeat fires when this reaches
    /// 0.25.
    /// </summary>
    private float accumTime;

    /// <summary>
    /// When false, both input processing and MovePositionTo do nothing.
    /// </summary>
    protected bool checkInputs = true;
    private bool hasFocus = true;

    float secondsBetweenMinMaxTimes = 2.0f;

    protected virtual void Awake() {
    }

    private void OnEnable() {
        audioManager = GameManager.instance.audioManager;
    }

    private void OnApplicationFocus(bool focusStatus) {
        // Regaining focus replays the current position, which refreshes the UI and plays the
        // select sound.
        hasFocus = focusStatus;

        if(hasFocus) {
            MoveToCurrentPosition();
        }
    }


    public virtual void OnPointerEnterButton() {
        MoveToCurrentPosition();
    }

    public virtual void OnPointerExitButton() {
    }

    protected virtual void Update() {
        // Rewired must be ready, and SetPlayerInput must have been called, before any input is
        // read.
        if(!ReInput.isReady) {
            return;
        }

        if(!inputInitialized) {
            return;
        }

        ProcessInput();
    }


    public void DisableUI() {
        gameObject.SetActive(false);
    }

    public virtual void EnableUI() {
        gameObject.SetActive(true);
        // Reasserts the current position after activation so the highlight matches currPosition.
        MoveToCurrentPosition();
    }

    Vector2 GetAxis2D() {
        Vector2 res = Vector2.zero;
        if(player != null) {
            res = player.GetAxis2D(0, 1);
        } else {
            res = InputUtils.GetAxis2D();
        }

        return res;
    }

    void ProcessInputRewired(Vector2 axisValues) {
        float absX = Mathf.Abs(axisValues.x);
        float absY = Mathf.Abs(axisValues.y);

        // Keeps only the stronger axis: (0.3, -0.8) becomes (0, -0.8) and calls PositionDown. With
        // equal magnitudes, such as (0.5, 0.5), both axes stay, so PositionUp and PositionRight
        // both fire.
        if(absX < absY) {
            axisValues.x = 0;
        }
        else if(absY < absX) {
            axisValues.y = 0; 
        }

        if(0 < axisValues.y) {
            PositionUp();
        }
        else if(axisValues.y < 0) {
            PositionDown();
        }

        if(0 < axisValues.x) {
            PositionRight();
        }
        else if(axisValues.x < 0) {
            PositionLeft();
        }
    }

    void ProcessAxis() {
        currTimeCheck -= Time.deltaTime;
        accumTime += Time.deltaTime;

        var axisValue = GetAxis2D();
        bool isHolding = axisValue.x != 0 || axisValue.y != 0;
        // A move fires on the frame the stick leaves centre, and holding the stick then repeats
        // it.
        bool executeNow = isHolding && !wasHeld;
        if(executeNow) {

            ProcessInputRewired(axisValue);

            currTimeCheck = secondsBetweenMinMaxTimes;
            accumTime = 0;
        }
        else if(isHolding && 0.25f <= accumTime) {
            ProcessInputRewired(axisValue);
            accumTime = 0;
        }

        wasHeld = isHolding;
    }

    void ProcessButtons() {
        // Buttons are read only when there is a Rewired player; the fallback axis path has no
        // button input.
        if(player != null) {
            if(player.GetButtonDown((int)GameInput.SUBMIT)) {
                AcceptPressed();
            }

            if(player.GetButtonDown(Actions.Escape)) {
                CancelPressed();
            }
        }
    }

    public void DisableInputChecking() {
        checkInputs = false;
    }

    public void EnableInputChecking() {
        checkInputs = true;
    }

    public bool IsInputInitialized() {
        return inputInitialized;
    }

    public void MoveToCurrentPosition() {
        // The move is forced so the select sound and UpdateUI happen even though the position does
        // not change, and lastPosition becomes the current position.
        MovePositionTo(currPosition, true);
    }

    public void MoveToDefaultPosition() {
        MovePositionTo(defaultPosition, true);
    }

    public void RefreshCommonCursor() {
        UpdateUI();
    }

    public void RestoreCommonCursor() {
        // Delegates to the subclass's PositionUp hook.
        PositionUp();
    }

    protected void InitializeNavigator(HightlightableSection defaultPosition) {
        InitializeNavigator(defaultPosition, defaultPosition);
    }

    protected void InitializeNavigator(HightlightableSection defaultPosition, HightlightableSection currPosition) {
        this.currPosition = currPosition;
        this.defaultPosition = defaultPosition;

        // ProcessInput logs an error every frame until this has run.
        positionInitialized = true;
    }

    protected void MoveToLastPosition() {
        MovePositionTo(lastPosition);
    }

    protected void MovePositionTo(HightlightableSection moveToPosition, bool avoidSecurityChecks = false) {
        if(!checkInputs) {
            return;
        }

        // Skips a move to the position already held unless the move is forced.
        if(avoidSecurityChecks || !IsAtPosition(moveToPosition)) {
            audioManager.PlayUI(Assets.ui.select);
            lastPosition = currPosition;
            currPosition = moveToPosition;
            UpdateUI();
        }
    }

    protected abstract bool IsAtPosition(HightlightableSection moveToPosition);

    protected abstract void UpdateUI();

    protected virtual void EnableButtons(bool flag = true) {
    }

    protected virtual void AcceptHold() {
    }

    protected virtual void AcceptPressed() {
    }

    protected virtual void CancelHold() {
    }

    protected virtual void CancelPressed() {
    }

    protected virtual void PositionDown() {
    }

    protected virtual void PositionLeft() {
    }

    protected virtual void PositionRight() {
    }

    protected virtual void PositionUp() {
    }

    protected virtual void ProcessScreenInput() {
    }

    protected void ProcessInput() {
        if(!checkInputs) {
            return;
        }

        if(!hasFocus) {
            return;
        }

        if(!positionInitialized) {
            Debug.LogError("UINavigator has not been properly initialized");
            return;
        }

        if(!inputInitialized) {
            return;
        }

        ProcessAxis();

        ProcessButtons();

        ProcessScreenInput();
    }

    protected void ResetPlayerInput() {
        // Stops Update from processing input until SetPlayerInput is called again.
        player = null;
        inputInitialized = false;
    }

    protected void SetPlayerInput(int playerId) {
        // A value of -1 leaves player null but still enables input, using the InputUtils axis.
        if(playerId != -1) {
            player = ReInput.players.GetPlayer(playerId);
        }

        inputInitialized = true;
    }

}

/*
 * Shows and voices one team's event announcements through a single message row, with room for one
 * more message waiting. AddMessage displays a message at once when the row is free or the new
 * type's numeric value is higher than the one showing; otherwise it parks the message. Each frame,
 * Update clears an expired row and then shows the parked message. The general announcement setting
 * decides whether text, voice or both appear. In voice-only mode the row is never filled, so every
 * message plays immediately.
 */
using UnityEngine;
using TMPro;

public class TeamMessageWindow : MonoBehaviour, IRestartable {

    public TeamColor teamColor;
    public TeamMessageRow row;

    private GameSettings gameSettings;
    private TextManager textManager;
    private AudioManager audioManager;

    /// <summary>
    /// Chance that an AutoPass message is voiced: Random.Range(0f, 1f) must fall below it, about
    /// one time in five.
    /// </summary>
    private float autopassThreshold = 0.2f;
    /// <summary>
    /// Single waiting slot; None means empty.
    /// </summary>
    private TeamMessageType waitingMsg = TeamMessageType.None;

    private void Awake() {
        audioManager = GameManager.instance.audioManager;
        gameSettings = GameManager.instance.gameSettings;
        textManager = GameManager.instance.textManager;
    }

    private void Update() {
        // Expiry is checked first, so a message that just ran out frees the row for the waiting
        // one in the same frame.
        CheckDeadMessage();

        if (!IsAvailable()) {
            return;
        }

        if (waitingMsg != TeamMessageType.None) {
            AddMessage(waitingMsg);
            // Cleared after AddMessage. Since the row was available, AddMessage took the display
            // branch and did not re-enqueue.
            waitingMsg = TeamMessageType.None;
        }
    }

    /// <summary>
    /// Drops both the waiting message and whatever the row is showing.
    /// </summary>
    public void Restart() {
        waitingMsg = TeamMessageType.None;
        row.Clear();
    }

    internal void AddMessage(TeamMessageType msgType) {
        // En caso de que no haya mensaje actual se muestra automaticamente
        // El id es superior en importancia al anterior y se sobreescribe
        if (row.IsAvailable() || (int)row.GetCurrentMessage() < (int)msgType) {
            // Showing and playing are separate steps, each gated by the announcement setting on
            // its own.
            ShowAnnouncement(msgType);
            PlayAnnouncement(msgType);
        } else {
            EnqueueMsg(msgType);
        }
    }

    internal bool IsAvailable() {
        return row.IsAvailable();
    }

    private void CheckDeadMessage() {
        if (row.HasExpired()) {
            row.Clear();
        }
    }

    private void EnqueueMsg(TeamMessageType msg) {
        // Keeps only the highest-valued waiting type. If a type with value 3 waits, value 2 is
        // discarded and value 5 replaces it.
        if (waitingMsg != msg && (int)waitingMsg < (int)msg) {
            waitingMsg = msg;
        }
    }

    private void ShowAnnouncement(TeamMessageType msgType) {
        // Only the HUD modes set the row text. In VOICES mode the row stays empty and available.
        switch (gameSettings.general.announcements) {
            case AnnouncementModeType.HUD:
            case AnnouncementModeType.HUD_VOICES:
                row.SetMessage(msgType, textManager.GetStatText(msgType));
                break;
        }
    }

    private void PlayAnnouncement(TeamMessageType msgType) {
        // Only modes with voices play clips, so HUD-only mode stays silent.
        switch (gameSettings.general.announcements) {
            case AnnouncementModeType.VOICES:
            case AnnouncementModeType.HUD_VOICES:
                // Types without a case here play no clip. TrapDeath uses the funnyDeath comment
                // clip.
                switch (msgType) {
                    case TeamMessageType.AgyoExplosion:
                        PlayClip(Assets.comment.agyoExplosion);
                        break;
                    case TeamMessageType.AirIntercept:
                        PlayClip(Assets.comment.airIntercept);
                        break;
                    case TeamMessageType.AirReception:
                        PlayClip(Assets.comment.airReception);
                        break;
                    case TeamMessageType.AlleyOop:
                        PlayClip(Assets.comment.alleyOop);
                        break;
                    case TeamMessageType.Assist:
                        PlayClip(Assets.comment.assist);
                        break;
                    case TeamMessageType.AutoPass:
                        // Random.Range with float bounds can return 0 or 1, so the test is a
                        // strict below-threshold check.
                        float value = Random.Range(0f, 1f);
                        if (value < autopassThreshold) {
                            PlayClip(Assets.comment.autopass);
                        }
                        break;
                    case TeamMessageType.DoubleKill:
                        PlayClip(Assets.comment.doubleKill);
                        break;
                    case TeamMessageType.DoubleDoubleKill:
                        PlayClip(Assets.comment.doubleDoubleKill);
                        break;
                    case TeamMessageType.FriendlyFire:
                        PlayClip(Assets.comment.friendlyFire);
                        break;
                    case TeamMessageType.GivenPoint:
                        PlayClip(Assets.comment.givenPoint);
                        break;
                    case TeamMessageType.GroundIntercept:
                        PlayClip(Assets.comment.groundIntercept);
                        break;
                    case TeamMessageType.GroundReception:
                        PlayClip(Assets.comment.groundReception);
                        break;
                    case TeamMessageType.LightningDeath:
                        PlayClip(Assets.comment.lightningDeath);
                        break;
                    case TeamMessageType.Masacre:
                        PlayClip(Assets.comment.massacre);
                        break;
                    case TeamMessageType.OnTheFly:
                        PlayClip(Assets.comment.onTheFly);
                        break;
                    case TeamMessageType.OnTheLine:
                        PlayClip(Assets.comment.onTheLine);
                        break;
                    case TeamMessageType.OutOfBoundsDeath:
                        PlayClip(Assets.comment.outOfBoundsDeath);
                        break;
                    case TeamMessageType.PieDeflect:
                        PlayClip(Assets.comment.pieDeflect);
                        break;
                    case TeamMessageType.RightPass:
                        PlayClip(Assets.comment.rightPass);
                        break;
                    case TeamMessageType.TrapDeath:
                        PlayClip(Assets.comment.funnyDeath);
                        break;
                    case TeamMessageType.TripleKill:
                        PlayClip(Assets.comment.tripleKill);
                        break;
                }
                break;
        }

    }


    /// <summary>
    /// Which overload a case uses depends on the declared type of the Assets.comment field passed
    /// in.
    /// </summary>
    private void PlayClip(AudioClipProfile audioClipProfile) {
        audioManager.PlayAnnouncer(audioClipProfile);
    }

    /// <summary>
    /// Null clips are skipped; false goes through as PlayAnnouncer's second argument.
    /// </summary>
    private void PlayClip(AudioClip audioClip) {
        if (audioClip != null) {
            audioManager.PlayAnnouncer(audioClip, false);
        }
    }
}

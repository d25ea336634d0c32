/*
 * Shows one line of team message text, revealed letter by letter. SetMessage starts a message and
 * resets its timers. Update appends one letter once at least MSG_LETTER_PAUSE has passed. It
 * counts lifetime from the moment the message was set, so HasExpired becomes true 2.5 s later
 * regardless of typing progress. An empty message marks the row as available.
 */
using UnityEngine;
using TMPro;

public class TeamMessageRow : MonoBehaviour {

    private float MSG_LIFETIME = 2.5f;
    private float MSG_LETTER_PAUSE = 0.01f;

    private TeamMessageType msgType;
    private TextMeshProUGUI rowText;

    private float accumTime;
    private float lifeTime;
    private int textIdx;
    private string message = string.Empty;

    private void Awake() {
        rowText = GetComponent<TextMeshProUGUI>();
        rowText.text = string.Empty;
    }

    private void Update() {
        if (message.Length == 0) {
            return;
        }

        lifeTime += Time.deltaTime;

        // At most one letter is added per frame because accumTime resets to 0. At 60 fps each
        // frame's ~0.017 s exceeds 0.01 s, so one letter appears per frame.
        if (textIdx < message.Length) {
            accumTime += Time.deltaTime;

            // Wait time relation between each letter
            if (accumTime < MSG_LETTER_PAUSE) {
                return;
            }
            accumTime = 0;

            char[] chars = message.ToCharArray();
            rowText.text += chars[textIdx++];
        }
    }

    internal void Clear() {
        message = string.Empty;
        rowText.text = string.Empty;
        textIdx = 0;
        accumTime = lifeTime = 0;
    }

    internal TeamMessageType GetCurrentMessage() {
        return msgType;
    }

    internal bool HasExpired() {
        return lifeTime >= MSG_LIFETIME;
    }

    internal bool IsAvailable() {
        return message == string.Empty;
    }

    internal void SetMessage(TeamMessageType msgType, string message) {
        this.msgType = msgType;
        this.message = message;
        rowText.text = string.Empty;
        textIdx = 0;
        accumTime = lifeTime = 0;
    }

    /// <summary>
    /// Takes over another row's text, reveal position and timers, so the reveal continues from the
    /// same point.
    /// </summary>
    internal void Overwrite(TeamMessageRow messageRow) {
        message = messageRow.message;
        accumTime = messageRow.accumTime;
        lifeTime = messageRow.lifeTime;
        textIdx = messageRow.textIdx;
        // Clamps the copied index so Substring never runs past the end of the message.
        int textLen = (textIdx >= message.Length) ? message.Length : textIdx;
        this.rowText.text = message.Substring(0, textLen);
    }
}

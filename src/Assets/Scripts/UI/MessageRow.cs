using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handle message rows. The message shows progressively on the screen and then vanishes.
/// </summary>
public class MessageRow : MonoBehaviour
{
    /// <summary>
    /// Counted from SetMessage, so the typing time is part of the 2.5 s.
    /// </summary>
    private const float MSG_LIFETIME = 2.5f;
    /// <summary>
    /// At most one character appears per frame, so at 60 fps typing runs at about 60 characters per
    /// second, not 100.
    /// </summary>
    const float MSG_LETTER_PAUSE = 0.01f;

    string message = string.Empty;
    TeamMessageType msgType;
    Text rowText;

    float accumTime;
    float lifeTime;
    int textIdx;

    void Awake()
    {
        rowText = GetComponent<Text>();
        rowText.text = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        // An empty message marks the row as free; see IsAvailable.
        if (message.Length == 0) return;            // Nothing to do if no message is set.

        // Update the message's lifetime.
        lifeTime += Time.deltaTime;

        // Lifetime keeps running after the text is complete, so HasExpired eventually becomes
        // true.
        if (message.Length <= textIdx) return;      // The message has already been shown completely.

        // Update the time passed since last character was shown.
        accumTime += Time.deltaTime;

        if (accumTime < MSG_LETTER_PAUSE) return;   // Nothing to do if there isn't time to add a new character.
        // Resetting to zero drops any surplus time, which caps the rate at one character per
        // frame.
        accumTime = 0;

        // Update the text field with the next character.
        rowText.text += message.ToCharArray()[textIdx++];
    }

    /// <summary>
    /// Clears the MessageRow.
    /// </summary>
    internal void Clear()
    {
        message = string.Empty;
        rowText.text = string.Empty;
        textIdx = 0;
        accumTime = lifeTime = 0f;
    }

    /// <summary>
    /// Return the type of the current message.
    /// </summary>
    internal TeamMessageType GetCurrentMessage()
    {
        return msgType;
    }

    /// <summary>
    /// Return true if the MessageRow has expired, i.e. the lifetime has exceeded.
    /// </summary>
    internal bool HasExpired()
    {
        return MSG_LIFETIME <= lifeTime;
    }

    /// <summary>
    /// Return true if the MessageRow is available to receive a new message.
    /// </summary>
    internal bool IsAvailable()
    {
        return message == string.Empty;
    }

    /// <summary>
    /// Set the message to the MessageRow.
    /// </summary>
    /// <param name="msgType">Type of the message.</param>
    /// <param name="message">Text to show.</param>
    internal void SetMessage(TeamMessageType msgType, string message)
    {
        this.msgType = msgType;
        this.message = message;

        rowText.text = string.Empty;
        textIdx = 0;
        accumTime = lifeTime = 0f;
    }

    /// <summary>
    /// Copies text and typing progress from another row; msgType keeps this row's own value.
    /// </summary>
    internal void Overwrite(MessageRow messageRow)
    {
        this.message = messageRow.message;
        this.accumTime = messageRow.accumTime;
        this.lifeTime = messageRow.lifeTime;
        this.textIdx = messageRow.textIdx;

        // Clamped so Substring stays in range: length 5 with textIdx 7 takes 5 characters.
        int lastIdx = (textIdx >= message.Length ? message.Length : textIdx);
        this.rowText.text = message.Substring(0, lastIdx);
    }
}

using UnityEngine;

/// <summary>
/// Screen messages with information about what's happening in game.
/// </summary>
public class MessageWindow : MonoBehaviour, IRestartable
{
    public MessageWindowLocation location;
    public MessageRow row;

    TextManager textManager;
    /// <summary>
    /// Single waiting slot: only the highest pending TeamMessageType is kept.
    /// </summary>
    TeamMessageType waitingMsg = TeamMessageType.None;

    // ----------------------------------------------------------------------
    // SetUp
    // ----------------------------------------------------------------------

    void Awake()
    {
        textManager = GameManager.instance.textManager;
    }

    void Update()
    {
        // Expiry is checked first, so a row freed this frame takes the waiting message at once.
        CheckDeadMessage();

        // The messageWindow is not available.
        if (!IsAvailable()) return;

        if (waitingMsg != TeamMessageType.None)
        {
            AddMessage(waitingMsg);
            waitingMsg = TeamMessageType.None;
        }
    }

    // ----------------------------------------------------------------------
    // Methods
    // ----------------------------------------------------------------------

    /// <summary>
    /// Resets the state of the MessageRow and clear its contents.
    /// </summary>
    public void Restart ()
    {
        waitingMsg = TeamMessageType.None;
        row.Clear();
    }

    /// <summary>
    /// Add a new message to the MessageRow, or keep it waiting.
    /// </summary>
    /// <param name="msgType">Type of the message to show.</param>
    internal void AddMessage(TeamMessageType msgType)
    {
        // Set the message in the MessageRow.
        if (row.IsAvailable() || row.GetCurrentMessage() < msgType)
        {
            // Enum order is priority: a higher TeamMessageType replaces the current message even
            // mid-typing.
            row.SetMessage(msgType, textManager.GetStatText(msgType));
        }
        else
        {
            // Lower or equal priority waits in the slot instead of interrupting.
            EnqueueMsg(msgType);
        }
    }

    /// <summary>
    /// Returns true if the MessageRow is available to receive items.
    /// </summary>
    internal bool IsAvailable()
    {
        return row.IsAvailable();
    }

    void CheckDeadMessage()
    {
        // Clean the row up if the life time has been exceeded.
        if (row.HasExpired())
        {
            row.Clear();
        }
    }

    void EnqueueMsg(TeamMessageType msg)
    {
        // A message equal to or below the one already waiting is dropped.
        bool canQueue = waitingMsg != msg &&                // Is it set already?
                        waitingMsg < msg;                   // Do Not overwrite an important message with one that's not.
            
        // Maintain only the biggest message.
        if (canQueue) {
            waitingMsg = msg;
        }
    }
}

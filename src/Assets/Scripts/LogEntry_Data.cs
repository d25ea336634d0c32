using UnityEngine;
using UnityEngine.UI;

// One row of the in-game console: the message, how many times it came, and its stack trace on click.
public class LogEntry_Data : MonoBehaviour
{
	public delegate void ClickReceivedCallback(string stackTrace);
	public event ClickReceivedCallback OnClickReceived;

	public Text messageText;
	public Text occurrencesText;

	private string stackTrace;
	private int occurrences;

	public void SetParams(string message, string stackTrace, LogType type)
	{
		this.stackTrace = stackTrace;
		messageText.text = message;

		switch (type)
		{
			case LogType.Error:
			case LogType.Exception:
			case LogType.Assert:
				messageText.color = Color.red;
				break;
			case LogType.Warning:
				messageText.color = Color.yellow;
				break;
			default:
				messageText.color = Color.white;
				break;
		}

		occurrences = 1;
		occurrencesText.text = occurrences.ToString();
	}

	public void IncOccurrences()
	{
		occurrences++;
		occurrencesText.text = occurrences.ToString();
	}

	// Called by the row's button
	public void OnClick()
	{
		if (OnClickReceived != null)
			OnClickReceived(stackTrace);
	}
}

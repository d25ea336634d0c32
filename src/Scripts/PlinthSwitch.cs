using UnityEngine;

// A switch that gives its plinths to the team of the player who touches it.
public class PlinthSwitch : MonoBehaviour
{
    public TeamColor initialColor = TeamColor.None;
    [Tooltip("Plinths whose team changes with the switch")]
    public Base[] plinths;

    internal TeamColor currColor;

    void Awake()
    {
        SetColor(initialColor);
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag(Tags.PLAYER_MODEL))
            return;

        PlayerController player = other.transform.GetComponentInParent<PlayerController>();
        if (IsActivatable(player.teamColor))
        {
            SetColor(player.teamColor);
        }
    }

    internal bool IsActivatable(TeamColor color)
    {
        return currColor != color;
    }

    void SetColor(TeamColor color)
    {
        currColor = color;
        for (int i = 0; i < plinths.Length; i++)
        {
            plinths[i].teamColor = color;
        }
    }
}

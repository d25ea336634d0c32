/*
 * Shows the ownership of four bases, one per corner. Each corner has a red, a blue and a white
 * object, and exactly one of them is active at a time. The four public update methods pick a
 * corner and hand its three objects to Show. Start sets every corner to neutral, so all four begin
 * white until a caller such as the plinth controller reports a team color.
 */
using UnityEngine;

public class SkyCityBases : MonoBehaviour
{
    [Header("Top Left")]
    public GameObject topLeftRed;
    public GameObject topLeftBlue;
    public GameObject topLeftWhite;

    [Header("Bottom Left")]
    public GameObject bottomLeftRed;
    public GameObject bottomLeftBlue;
    public GameObject bottomLeftWhite;


    [Header("Top Right")]
    public GameObject topRightRed;
    public GameObject topRightBlue;
    public GameObject topRightWhite;

    [Header("Bottom Right")]
    public GameObject bottomRightRed;
    public GameObject bottomRightBlue;
    public GameObject bottomRightWhite;

    public void UpdateTopLeft(TeamColor color)
    {
        Show(color, topLeftRed, topLeftBlue, topLeftWhite);
    }

    public void UpdateBottomLeft(TeamColor color)
    {
        Show(color, bottomLeftRed, bottomLeftBlue, bottomLeftWhite);
    }

    public void UpdateTopRight(TeamColor color)
    {
        Show(color, topRightRed, topRightBlue, topRightWhite);
    }

    public void UpdateBottomRight(TeamColor color)
    {
        Show(color, bottomRightRed, bottomRightBlue, bottomRightWhite);
    }
	
	// Use this for initialization
	void Start ()
    {
        // All four corners start neutral, which leaves only the white objects active before any
        // team color is assigned.
        UpdateTopLeft(TeamColor.None);
        UpdateBottomLeft(TeamColor.None);
        UpdateTopRight(TeamColor.None);
        UpdateBottomRight(TeamColor.None);
    }

    /// <summary>
    /// Red and Blue activate their own object. Any other value, including None, falls through to
    /// the white object. All three references must be assigned, or SetActive fails on a null.
    /// </summary>
    void Show(TeamColor color, GameObject red, GameObject blue, GameObject white)
    {
        if (color == TeamColor.Red)
        {
            red.gameObject.SetActive(true);
            blue.gameObject.SetActive(false);
            white.gameObject.SetActive(false);
        }
        else if (color == TeamColor.Blue)
        {
            red.gameObject.SetActive(false);
            blue.gameObject.SetActive(true);
            white.gameObject.SetActive(false);
        }
        // Neutral
        else
        {
            red.gameObject.SetActive(false);
            blue.gameObject.SetActive(false);
            white.gameObject.SetActive(true);
        }
    }
}

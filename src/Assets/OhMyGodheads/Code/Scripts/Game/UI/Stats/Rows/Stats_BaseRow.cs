/*
 * Base stats table row with a background image and six text columns; subclasses override SetStats
 * to fill them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stats_BaseRow : MonoBehaviour {
    public Image background;
    public Text column1;
    public Text column2;
    public Text column3;
    public Text column4;
    public Text column5;
    public Text column6;

    internal virtual void SetStats(Stats stats) {

    }
}

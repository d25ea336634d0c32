/*
 * Modal panel that only adds a Text field for a description.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SimpleModalPanel : ModalPanel {

    [Header("Localized text")]
    public Text txtDescription;
}

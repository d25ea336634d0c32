/*
 * Modal with a text field for a new profile name. Its description line also gives live feedback:
 * each change to the text is checked, showing the empty-name or duplicate-name message, and falls
 * back to the normal description once the name is acceptable. Update re-activates and selects the
 * field whenever it loses focus, so typing goes into it. CreateProfile_PanelController runs the
 * final check on confirm and calls ShowInvalidName or ShowDuplicateProfileName itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenameProfile_PanelController : DualModalPanel
{
    public InputField renameInputField;

    private string duplicateProfileName;
    private string emptyProfileName;
    private string description;
    private ProfileManager profileManager;

    // MONOBEHAVIOUR METHODS ////////////////////////////////////////////////////

    protected override void OnEnable()
    {
        base.OnEnable();

        // profileManager is first set here. CheckInputData returns early until then, for example
        // if OnValueChanged runs when ResetContents clears the field before the panel has ever
        // been enabled.
        profileManager = GameManager.instance.profileManager;

        TextManager textManager = GameManager.instance.textManager;
        // All three texts are cached, so the error messages and the normal description can be
        // swapped without further lookups.
        description = textManager.GetText("CRP_RNP_DSC");
        duplicateProfileName = textManager.GetText("CRP_RNP_DPN");
        emptyProfileName = textManager.GetText("CRP_RNP_EPN");
        txtDescription.text = description;
    }

    private void Update()
    {
        if (!renameInputField.isFocused)
        {
            renameInputField.ActivateInputField();
            renameInputField.Select();
        }
    }

    // PUBLIC METHODS ///////////////////////////////////////////////////////////

    public void OnEndEdit()
    {
        // Ending an edit puts focus straight back into the field instead of a button.
        SelectFirst();
    }

    public void OnValueChanged()
    {
        CheckInputData();
    }

    internal override void ResetContents()
    {
        renameInputField.text = string.Empty;
    }

    public override void Show()
    {
        // The normal description is restored before the base Show, so an error text left from an
        // earlier attempt is not seen again.
        txtDescription.text = description;
        base.Show();
    }

    internal void ShowDuplicateProfileName()
    {
        txtDescription.text = duplicateProfileName;
    }

    internal void ShowInvalidName()
    {
        txtDescription.text = emptyProfileName;
    }

    // PROTECTED METHODS ////////////////////////////////////////////////////////

    protected override void SelectFirst()
    {
        renameInputField.ActivateInputField();
        renameInputField.Select();
    }

    private void CheckInputData()
    {
        if (profileManager == null)
        {
            return;
        }

        string text = renameInputField.text;

        // An empty name takes priority over the duplicate check, matching the order used on
        // confirm.
        if (text.Length == 0)
        {
            ShowInvalidName();
        }
        else if (profileManager.HasProfile(text, true))
        {
            ShowDuplicateProfileName();
        }
        else if (txtDescription.text != description)
        {
            txtDescription.text = description;
        }
    }
}

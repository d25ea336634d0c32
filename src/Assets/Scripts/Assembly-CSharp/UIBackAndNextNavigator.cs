/*
 * Moves a cursor among a back button, a confirm button and an unhighlighted state, driven by
 * movement calls from outside, and reports whether each call moved it. The cursor starts with
 * nothing highlighted and Confirm as the default. Down reaches Confirm, left and right switch
 * between the two buttons, and up clears the highlight. UpdateUI mirrors the position onto the two
 * buttons.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class UIBackAndNextNavigator : UIMultiInputNavigator<UIBackAndNextNavigator.CursorPosition> {
    public enum CursorPosition { Back = 0, Confirm = 1, None = 2 }

    public AdvancedButton nextButton;
    public AdvancedButton backButton;


    public override void Awake() {
        base.Awake();

        // The default is Confirm but the cursor starts at None. UpdateUI is not called here, so
        // the buttons keep their state until the first move.
        InitializeNavigator(CursorPosition.Confirm, CursorPosition.None);
    }

    public override bool MovePositionDown() {
        bool result = false;
        if(IsAtPosition(CursorPosition.None)) {
            MovePositionTo(CursorPosition.Confirm);
            result = true;
        }
        return result;
    }

    public override bool MovePositionLeft() {
        bool result = false;
        if(IsAtPosition(CursorPosition.Confirm)) {
            MovePositionTo(CursorPosition.Back);
            result = true;
        }
        return result;
    }

    public override bool MovePositionRight() {
        bool result = false;
        if(IsAtPosition(CursorPosition.Back)) {
            MovePositionTo(CursorPosition.Confirm);
            result = true;
        }
        return result;
    }

    public override bool MovePositionUp() {
        bool result = false;
        // Up from either button drops the highlight; from None it returns false.
        if(IsAtPosition(CursorPosition.Back) || IsAtPosition(CursorPosition.Confirm)) {
            MovePositionTo(CursorPosition.None);
            result = true;
        }
        return result;
    }


    protected override bool IsAtPosition(CursorPosition moveToPosition) {
        return currPosition == moveToPosition;
    }

    /// <summary>
    /// The base calls this only after a move, so the button states change only when the cursor
    /// does.
    /// </summary>
    protected override void UpdateUI() {
        switch(currPosition) {
            case CursorPosition.Back:
                backButton.SilentSelect();
                nextButton.Unselect();
                break;
            case CursorPosition.Confirm:
                backButton.Unselect();
                nextButton.SilentSelect();
                break;
            case CursorPosition.None:
                backButton.Unselect();
                nextButton.Unselect();
                break;
        }
    }

}

/*
 * Holds one set of action flags and timing values, such as attack, jump, throw, item use and four
 * dodge directions, as internal fields with no behaviour.
 */
using UnityEngine;

public class ActionData {
    internal bool attack;
    internal bool headAutoPass;
    internal bool slideAttack;
    internal bool jumpStart;
    internal bool jumpStep;
    internal float jumpStepAutoTime;
    internal bool throwEnabled;
    internal float throwHoldTime;
    internal bool useItem;
    internal bool useItemDown;
    internal bool throwHead;
    internal bool throwHeadDown;
    internal bool dodgeLeft;
    internal bool dodgeRight;
    internal bool dodgeFront;
    internal bool dodgeBack;
    internal bool showIcon;
}

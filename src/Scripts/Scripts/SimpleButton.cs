/*
 * Each frame while isTrigger is set, polls its input action for one player, or for any player when
 * playerId is -1. On a press it calls customCallback with event data for the current EventSystem.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SimpleButton : BaseButton {

    private void Update() {
        if (!isTrigger) {
            return;
        }

        bool isPressed = false;
        if ( playerId != -1) {
            if (InputUtils.IsButtonDownForPlayer(action, playerId)) {
                isPressed = true;
            }
        } else {
            if (InputUtils.IsButtonDownForAnyPlayer(action)) {
                isPressed = true;
            }
        }

        if (isPressed) {
            BaseEventData eventData = new BaseEventData(EventSystem.current);
            if (customCallback != null) {
                customCallback.Invoke(eventData);
            }
        }
    }
}

/*
 * Hides the system cursor after ten seconds without mouse movement and shows it again as soon as
 * the mouse moves, comparing positions every frame.
 */
using UnityEngine;

// -------------------------- CLASS DEFINITION -------------------------- //
public class MouseManager : MonoBehaviour {
    /// <summary>
    /// The last position counted as movement; small drifts within the comparison tolerance do not
    /// update it.
    /// </summary>
    private Vector3 mousePosition = Vector3.zero;

    private bool isHidden = false;
    private float lastMouseMove;
    private const float timeOutToHide = 10;

	void Start () {
        lastMouseMove = Time.time;
        mousePosition = Input.mousePosition;
	}

    void Update() {
        Vector3 newMousePosition = Input.mousePosition;

        // Check if mouse has moved this frame
        bool mouseMoved = !AIHelpers.CompareApproximate(mousePosition, newMousePosition, 1f);
        
        if(mouseMoved) {
            MouseMoved(newMousePosition);
        }
        else {
            bool toHide = IdleCheck();
            if(toHide) {
                HideMouse();
            }
        }
    }

    // ------------------------------------------------------------ METHODS -------------------------------------------------------------- //
    void HideMouse() {
        Cursor.visible = false;
        isHidden = true;
    }

    // Check if is time to hide the mouse
    bool IdleCheck() {
        bool result = false;
        float time = Time.time - lastMouseMove;
        // The isHidden check makes this true only once per idle spell, so the cursor is not hidden
        // again every frame. A last move at 3 s hides the cursor on the first frame at or after 13
        // s.
        if(time >= timeOutToHide && !isHidden) {
            result = true;
        }

        return result;
    }

    void MouseMoved(Vector3 newPos) {
        lastMouseMove = Time.time;
        mousePosition = newPos;

        // Moving resets the idle timer, and the cursor is shown only if it had been hidden.
        if(isHidden) {
            ShowMouse();
        }
    }

    void ShowMouse() {
        Cursor.visible = true;
        isHidden = false;
    }
}

/*
 * Shows ground decals for the input types the match uses: keyboard, mouse and joystick each map to
 * one projector. All three projectors are hidden first, then the used ones are spread along X
 * according to how many there are.
 */
using Rewired;
using System.Collections.Generic;
using UnityEngine;

public class ControlsDecalsController : MonoBehaviour {
    public GameObject keyboard1Projector;
    public GameObject keyboard2Projector;
    public GameObject gamepadProjector;
    public float xFarLeft;
    public float xMidLeft;
    public float xCenter;
    public float xMidRight;
    public float xFarRight;

    List<TeamInputSetup> teamInputSetups;
    List<GameObject> activeDecals;

    void Start() {
        this.keyboard1Projector.SetActive(false);
        this.keyboard2Projector.SetActive(false);
        this.gamepadProjector.SetActive(false);

        this.teamInputSetups = MatchSettings.instance.teamInputSetups;
        this.activeDecals = new List<GameObject>();
        if(IsInputUsed(ControllerType.Keyboard)) {
            this.activeDecals.Add(this.keyboard1Projector);
        }
        if(IsInputUsed(ControllerType.Mouse)) {
            this.activeDecals.Add(this.keyboard2Projector);
        }
        if(IsInputUsed(ControllerType.Joystick)) {
            this.activeDecals.Add(this.gamepadProjector);
        }

        PositionDecals();
    }

    /// <summary>
    /// Only X changes; the projector keeps its Y and Z.
    /// </summary>
    void ActivateDecal(GameObject decal, float xPos) {
        Vector3 position = decal.transform.position;
        position.x = xPos;
        decal.transform.position = position;
        decal.SetActive(true);
    }

    /// <summary>
    /// Skips teams with no input setup and returns on the first team whose setup type matches.
    /// </summary>
    bool IsInputUsed(ControllerType type) {
        for (int i = 0; i < this.teamInputSetups.Count; i++) {
            InputSetup inputSetup = this.teamInputSetups[i].inputSetup;
            if (inputSetup == null) { continue; }

            if (type == inputSetup.type) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Decals are added in keyboard, mouse, joystick order. One decal sits at center, two at
    /// mid-left and mid-right, and three at far-left, far-right and then center, so with all three
    /// the joystick decal takes the middle; with none, nothing is shown.
    /// </summary>
    void PositionDecals() {
        int total = this.activeDecals.Count;
        if (total == 1) {
            ActivateDecal(this.activeDecals[0], this.xCenter);
        } else if (total == 2) {
            ActivateDecal(this.activeDecals[0], this.xMidLeft);
            ActivateDecal(this.activeDecals[1], this.xMidRight);
        } else if (total == 3) {
            ActivateDecal(this.activeDecals[0], this.xFarLeft);
            ActivateDecal(this.activeDecals[1], this.xFarRight);
            ActivateDecal(this.activeDecals[2], this.xCenter);
        }
    }
}

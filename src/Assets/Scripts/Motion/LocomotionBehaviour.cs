/*
 * Attaches to a locomotion state without overriding any state callback.
 */
using UnityEngine;


public class LocomotionBehaviour : StateMachineBehaviour {




}

/*
 * Each frame after animation, places this transform midway between the two hands, rotated halfway
 * between them, so a carried object stays between both hands.
 */
using UnityEngine;

public class HeadCarrySpot : MonoBehaviour {

    public Transform leftHand;
    public Transform rightHand;
    

    // ======================================================
    // BUILT-INS
    // ======================================================

    void LateUpdate () {
        var center = (leftHand.position + rightHand.position) * 0.5f;
        var slerp = Quaternion.Lerp(leftHand.rotation, rightHand.rotation, 0.5f);
        transform.SetPositionAndRotation(center, slerp);
    }
 
}

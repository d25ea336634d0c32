/*
 * Switches every OffMeshLink in the public linksGroup array on or off together, so navigation can
 * use or ignore those links.
 */
using UnityEngine;
using UnityEngine.AI;


public class OffMeshLinkGroup : MonoBehaviour {
    public OffMeshLink[] linksGroup;

    internal void Activate() {
        for (var i = 0; i < this.linksGroup.Length; i++) {
            this.linksGroup[i].activated = true;
        }
    }

    internal void Deactivate() {
        for (var i = 0; i < this.linksGroup.Length; i++) {
            this.linksGroup[i].activated = false;
        }
    }
}

/*
 * Holds two physic materials for assignment in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class PhysicMaterialsList
{
    public PhysicMaterial zeroFriction;
    public PhysicMaterial maxFriction;
}

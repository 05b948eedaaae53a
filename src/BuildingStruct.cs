/*
 * A building part: intact mesh, broken mesh, effects object and hpTrigger value.
 */
using System;
using UnityEngine;

[Serializable]
public struct BuildingStruct
{
    public GameObject buildingMesh;
    public GameObject brokenMesh;
    public GameObject buildingFX;
    public float hpTrigger;
}

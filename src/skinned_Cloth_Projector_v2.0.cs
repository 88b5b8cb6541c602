/*
 * Holds per-vertex skinning data: CVertexWeight pairs a vertex index with a local position and a
 * weight, and CWeightList groups such entries with a Transform.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

internal class CVertexWeight
{
    public int index;
    public Vector3 localPosition;
    public float weight;

    public CVertexWeight(int i, Vector3 p, float w)
    {
        index = i;
        localPosition = p;
        weight = w;
    }
}

internal class CWeightList
{
    public System.Collections.ArrayList weights;
    public Transform transform;

    public CWeightList()
    {
        weights = new System.Collections.ArrayList();
    }
}

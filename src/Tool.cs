/*
 * Keeps every material on this object's renderer at render queue renderQue (19000 by default) with
 * its ZWrite override tag set to Off, applying this in Start and again every frame.
 */
using UnityEngine;

public class Tool : MonoBehaviour
{
    public int renderQue = 19000;

    private void Start()
    {
        GetComponent<Renderer>().material.renderQueue = renderQue;
        foreach (var mat in GetComponent<Renderer>().materials)
        {
            mat.SetOverrideTag("ZWrite", "Off");
            mat.renderQueue = renderQue;
        }
    }

    private void Update()
    {
        GetComponent<Renderer>().material.renderQueue = renderQue;
        foreach (var mat in GetComponent<Renderer>().materials)
        {
            mat.SetOverrideTag("ZWrite", "Off");
            mat.renderQueue = renderQue;
        }
    }
}

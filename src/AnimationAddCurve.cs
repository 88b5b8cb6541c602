using UnityEngine;
using UnityEditor;

/// <summary>
/// Holds the clips and the curve paths, old and new, that AddCurve works with.
/// </summary>
public class AnimationAddCurve : MonoBehaviour
{
    public AnimationClip[] clips;

    public string curvePath= "PLAYER/PLAYER_Girl_Face_Mesh_UVs";
    public string curvePathReplace = "PLAYER/PLAYER_Girl_Face_Mesh_Piercing_Zones";


    /// <summary>
    /// Sets every curve bound to curvePath again, the same curve and property, on curvePathReplace.
    /// </summary>
    public void AddCurve()
    {
        foreach (AnimationClip clip in clips)
        {
            foreach (EditorCurveBinding binding in AnimationUtility.GetCurveBindings(clip))
            {
                if (binding.path == curvePath)
                {
                    AnimationCurve curve = AnimationUtility.GetEditorCurve(clip, binding);
                    clip.SetCurve(curvePathReplace, binding.type, binding.propertyName, curve);
                }
            }
        }
    }


}

using UnityEngine;

/// <summary>
/// Holds the clips and the curve paths, old and new, that AddCurve would work with.
/// </summary>
public class AnimationAddCurve : MonoBehaviour
{
    public AnimationClip[] clips;

    public string curvePath= "PLAYER/PLAYER_Girl_Face_Mesh_UVs";
    public string curvePathReplace = "PLAYER/PLAYER_Girl_Face_Mesh_Piercing_Zones";


    public void AddCurve()
    {
    }


}

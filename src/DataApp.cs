/*
 * Inspector-assigned lists of hair meshes, brow positions, eyelash textures and colors for each
 * feature; Start does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataApp : MonoBehaviour
{
    public List<Mesh> hairMashes;
    public List<Color> hairColors;

    public List<int> browPositions;
    public List<Color> browsColors;
    
    public List<Color> eyeColors;

    public List<Texture> eyelasheTexs;
    public List<Color> eyelasheColors;

    // Use this for initialization
    void Start()
    {

    }
}

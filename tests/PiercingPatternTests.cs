/*
 * Drives the face pattern and piercing features with scripted clicks, taps and waits, then checks
 * face texels, saved girl data, slot button animations and colours, and mesh renderers. Fill
 * writes one white cell into a pattern atlas so that a blended pattern shows up at known face
 * texels, and Texel reads those pixels back. Steps inside each test depend on order. The Copy
 * button must show the slots before a slot is tapped. A 0.6 second wait lets the list build its
 * items before one is clicked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PiercingPatternTests : GameTest
{
    /// <summary>
    /// Prefix for the slot objects under Zones. It is trimmed of its trailing slash when the slot
    /// parent itself is looked up.
    /// </summary>
    const string Slots = Zones + "/PiercingPoints/";
    /// <summary>
    /// Prefix for the slot buttons; an index from 0 to 15 is appended to name each one.
    /// </summary>
    const string Buttons = "CopyPaste/CopyHolder/Dugmici/Copy dugme_";
    /// <summary>
    /// Indexes the flat pixel array row by row, so (x, y) is element y * width + x. On a texture 4
    /// pixels wide, (1, 2) is element 9.
    /// </summary>
    static Color32 Texel(Texture tex, int x, int y) => ((Texture2D)tex).GetPixels32()[y * tex.width + x];
    /// <summary>
    /// Looked up again on every use, so it always reflects the face's current _MainTex after the
    /// latest blend.
    /// </summary>
    static Texture FaceTexture => Mat(Face).GetTexture("_MainTex");

    /// <summary>
    /// Clears the whole atlas and leaves only one square cell, of side cell, opaque white.
    /// </summary>
    static void Fill(Texture2D atlas, int cellX, int cellY, int cell)
    {
        // For pixel index i, the column is i % width and the row is i / width, and dividing each
        // by cell gives the cell coordinates. With width 512 and cell 256, i = 300 is column 300,
        // which is cell (1, 0), so it is white only when cellX is 1 and cellY is 0. Every other
        // pixel is the default Color32, which is all zero.
        atlas.SetPixels32(Enumerable.Range(0, atlas.width * atlas.height).Select(i =>
            i % atlas.width / cell == cellX && i / atlas.width / cell == cellY ? new Color32(255, 255, 255, 255) : new Color32()).ToArray());
    }

    [Fact]
    public void PatternBlendsItsCellOnTheChosenSide()
    {
        // Fills cell (1, 0) of 256-pixel cells, and item 2's thumbnail is expected to be named
        // after that same cell.
        Fill(Get<PatternCreator>("PatternCreator").texPattern, 1, 0, 256);
        Run("click Canvas/FaceHairMenu/PaternLeft");
        Assert.Equal("PaternThumb_1_0", Get<UnityEngine.UI.Image>(Item + "2/Thumb").sprite.name);
        Assert.Equal("null", Get<UnityEngine.UI.Image>(Item + "0/Thumb").sprite.name);
        Run("click " + Item + "2");
        Assert.Equal("patern_3", Girl.girlData.paternItem.idPatern);
        // In the default colour, white.
        Color32 texel = Texel(FaceTexture, 290 + 10, 360 + 10);
        Assert.Equal((255, 255, 255), (texel.r, texel.g, texel.b));
        // The mirrored texel at x = 1024 - 300 stays black, so the Left choice blends the pattern
        // on one side only.
        Assert.Equal(0, Texel(FaceTexture, 1024 - 300, 370).r);

        Run("click Canvas/FaceHairMenu/PaternRight", "click " + Item + "2");
        // After Right the sides swap, and after Both (below) each side is white.
        Assert.Equal(0, Texel(FaceTexture, 300, 370).r);
        Assert.Equal(255, Texel(FaceTexture, 1024 - 300, 370).r);

        Run("click Canvas/FaceHairMenu/PaternBoth", "click " + Item + "2");
        Assert.Equal(255, Texel(FaceTexture, 300, 370).r);
        Assert.Equal(255, Texel(FaceTexture, 1024 - 300, 370).r);

        // The colour list recolours it; the "null" item shows the face plain.
        Run("click Canvas/FaceHairMenu/PaternColor", "click " + Item + "2");
        // Colour item 2 gives a red of 200 where the pattern was white.
        Assert.Equal(200, Texel(FaceTexture, 300, 370).r);
        Assert.Equal("patern_col_3", Girl.girlData.paternItem.colorPatern.idColor);
        // PaternLeft reopens the pattern list before item 0 is chosen.
        Run("click Canvas/FaceHairMenu/PaternLeft", "click " + Item + "0");
        Assert.Equal(0, Texel(FaceTexture, 300, 370).r);
    }

    [Fact]
    public void SmallPatternUsesTheHalfSizeAtlas()
    {
        // The small pattern reads the half-size atlas, which uses 128-pixel cells; cell (0, 0) is
        // filled.
        Fill(Get<PatternCreator>("PatternCreator").texPatternHalf, 0, 0, 128);
        Run("click Canvas/FaceHairMenu/PaternLeft", "click " + Item + "1");
        // A texel 100 pixels into the placed area is white, while one 130 pixels in is black, so
        // the small pattern covers less than 130 pixels along x there.
        Assert.Equal(255, Texel(FaceTexture, 330 + 100, 380 + 100).r);
        Assert.Equal(0, Texel(FaceTexture, 330 + 130, 380 + 100).r);
    }

    [Fact]
    public void CopyButtonShowsTheSlotsAndASlotOpensItsList()
    {
        // The slot buttons stand between the camera and the face.
        float camera = Find("Main Camera").transform.position.z;
        // InRange takes the camera's z as the lower bound, so each of the 16 buttons must lie
        // between it and -9.45.
        Assert.All(Enumerable.Range(0, 16), i => Assert.InRange(Find(Buttons + i).transform.position.z, camera, -9.45f));
        Tap("CopyPaste/Copy");
        // The first tap sets copyActiveState to 0 and plays "CopyPaste in" forward at speed 1. The
        // second tap (below) sets -1 and plays it backward at speed -3.
        Assert.Equal(0, CopyComandHolder.copyActiveState);
        Assert.All(Enumerable.Range(0, 16), i => Assert.Equal(1, Get<Animation>(Buttons + i)["CopyPaste in"].speed));

        Tap(Buttons + "4");
        // Tapping button 4 makes Usta_IznadLevo the piercing manager's current position.
        Assert.Equal(PiercingManager.PiercingPozition.Usta_IznadLevo, Get<PiercingManager>(Slots.TrimEnd('/')).currentPosit);
        // The chosen button stops its idle animation and takes the colour 183/52/136, while the
        // others keep idling at speed 1 in grey 191.
        Assert.Equal(0, Get<Animation>(Buttons + "4")["Idle copy"].speed);
        Assert.Equal(new Color(183f / 255f, 52f / 255f, 136f / 255f), Get<SpriteRenderer>(Buttons + "4").color);
        Assert.Equal(1, Get<Animation>(Buttons + "3")["Idle copy"].speed);
        Assert.Equal(new Color(191f / 255, 191f / 255, 191f / 255), Get<SpriteRenderer>(Buttons + "3").color);
        // The list is reopened through the ReOpen trigger, and the 0.6 second wait lets its
        // content be rebuilt.
        Assert.Equal("ReOpen", Get<Animator>("Canvas/List/ScrollView").triggers.Last());
        Run("wait 0.6");
        // Only children named ButtonEmpty(Clone) are list items; any other child of Content is
        // skipped. Slot 4 offers exactly "null" and "Point01".
        Assert.Equal(new object[] { "null", "Point01" }, Find("Canvas/List/ScrollView/Content").transform.Cast<Transform>()
            .Where(t => t.name == "ButtonEmpty(Clone)").Select(t => (object)t.GetComponent<ScrolItemPiercing>().data.meshName));

        Tap(Buttons + "12");
        Run("wait 0.6");
        // Slot 12 offers three items, so each slot has its own list.
        Assert.Equal(3, Find("Canvas/List/ScrollView/Content").transform.Cast<Transform>().Count(t => t.name == "ButtonEmpty(Clone)"));

        Tap("CopyPaste/Copy");
        Assert.Equal(-1, CopyComandHolder.copyActiveState);
        Assert.Equal(-3, Get<Animation>(Buttons + "0")["CopyPaste in"].speed);
    }

    [Fact]
    public void PiercingItemsPutMeshAndColourOnTheSlot()
    {
        Tap("CopyPaste/Copy");
        Tap(Buttons + "12");
        Run("wait 0.6", "click " + Item + "2");
        var model = Find(Slots + "Nos_Desno/Model");
        // Assert.Same checks that the slot model uses the very mesh instance of Ring02, not an
        // equal copy.
        Assert.Same(Get<MeshFilter>(Zones + "/Piercings/Ring02").mesh, model.GetComponent<MeshFilter>().mesh);
        Assert.True(model.GetComponent<MeshRenderer>().enabled);
        Assert.Equal("Ring02", Girl.girlData.listPiercingItem[12].meshName);
        Color slotColour = Girl.girlData.listPiercingItem[12].colorPiercing.color;
        // Before any colour is picked, the slot's saved colour is already on the second material.
        Assert.Equal(slotColour, model.GetComponent<MeshRenderer>().sharedMaterials[1].GetColor("_Color"));

        // Ring02 takes its colour on the second material.
        Run("click Canvas/PiercingTattoMenu/PiercingColor", "click " + Item + "1");
        // Colour item 1 maps to entry [1] of Piercing_RGB, whose id is "piercing_col_2".
        Color colour = ((ColorID)Parser.GetCategoryShop("Piercing_RGB")[1]).color;
        Assert.Equal(colour, model.GetComponent<MeshRenderer>().sharedMaterials[1].GetColor("_Color"));
        Assert.Equal("piercing_col_2", Girl.girlData.listPiercingItem[12].colorPiercing.idColor);

        Tap(Buttons + "4");
        Run("wait 0.6", "click " + Item + "1", "click Canvas/PiercingTattoMenu/PiercingColor", "click " + Item + "2");
        // For Point01 on slot 4, the colour is read from the model's material colour rather than
        // from a second material.
        Assert.Equal(((ColorID)Parser.GetCategoryShop("Piercing_RGB")[2]).color, Mat(Slots + "Usta_IznadLevo/Model").GetColor("_Color"));

        // Back on slot 12, a colour goes on its own ring's second material.
        Tap(Buttons + "12");
        Run("wait 0.6", "click Canvas/PiercingTattoMenu/PiercingColor", "click " + Item + "0");
        Assert.Equal(((ColorID)Parser.GetCategoryShop("Piercing_RGB")[0]).color, model.GetComponent<MeshRenderer>().sharedMaterials[1].GetColor("_Color"));

        // The "null" item hides it.
        Tap(Buttons + "12");
        Run("wait 0.6", "click " + Item + "0");
        Assert.False(model.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void SlotsFollowTheFaceMesh()
    {
        // The slot, button and marker positions below are compared with these vertex positions of
        // the piercing zones mesh.
        Vector3[] vertices = Get<SkinnedMeshRenderer>(Zones).sharedMesh.vertices;
        Assert.Equal(vertices[15], Find(Slots + "Obrva_Levo1").transform.position);
        Assert.Equal(vertices[69], Find(Slots + "Nos_GoreDesno").transform.position);
        // Besides its position, the slot is turned so that its forward axis is +x.
        Assert.Equal(new Vector3(1, 0, 0), Find(Slots + "Nos_GoreDesno").transform.forward);
        Assert.Equal(vertices[15], Get<CopyDugme>(Buttons + "0").endPosition);
        // The button's line ends within 0.02 units of the slot's vertex, not exactly on it.
        Assert.True(Vector3.Distance(vertices[15], Get<LineRenderer>(Buttons + "0").positions[1]) < 0.02f);
        Assert.Equal(vertices[10], Find(Face + "/Markers/Marker").transform.position);
    }

    [Fact]
    public void ResetOfPiercingsGoesBackToTheDefaults()
    {
        Tap("CopyPaste/Copy");
        Tap(Buttons + "4");
        Run("wait 0.6", "click " + Item + "1");
        Assert.True(Get<MeshRenderer>(Slots + "Usta_IznadLevo/Model").enabled);
        // The reset needs the Yes of the pop-up to take effect.
        Run("click Canvas/PiercingTattoMenu/Reset", "click Canvas/PopUpYesNo/Yes");
        Assert.False(Get<MeshRenderer>(Slots + "Usta_IznadLevo/Model").enabled);
        // Reset writes "null" back into slot 4's data, restarts its idle animation and closes the
        // list.
        Assert.Equal("null", Girl.girlData.listPiercingItem[4].meshName);
        Assert.Equal(1, Get<Animation>(Buttons + "4")["Idle copy"].speed);
        Assert.False(Get<Animator>("Canvas/List/ScrollView").GetBool("IsOpen"));
    }

    [Fact]
    public void ToolsDrawOverTheFace()
    {
        Run("click Canvas/MakeUpDesk/Lips", "wait 0.1");
        Material tool = Mat("ToolHolder/Tools/Lipstick");
        // A render queue of 19000 places the lipstick after materials with lower queues. The
        // ZWrite tag is read without searching fallback shaders.
        Assert.Equal(19000, tool.renderQueue);
        Assert.Equal("Off", tool.GetTag("ZWrite", false));
    }
}

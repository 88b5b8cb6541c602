/*
 * Checks the make-up desk: how each mode button sets up the Farbanje brush, the tool, the camera
 * and the list, and what touches then paint into the face's textures. Strokes are given as texture
 * coordinates, turned into world points on the face by OnFace and into screen touches by Stroke.
 * Results are read back as single texels or whole pixel arrays of the FaceShader's green set, red
 * set and glitter mask. On these 512-wide textures a coordinate times 512 gives the texel, so
 * OnFace(0.5f, 0.3f) is read at (256, 153). Further tests cover mirroring, copying, clearing,
 * undo, brushes, shader, zoom and patterns.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class MakeUpTests : GameTest
{
    static Farbanje Paint => Get<Farbanje>("Farbanje");
    static FaceShader Shader => Get<FaceShader>(Face);
    /// <summary>
    /// GetPixels32 runs row by row from the bottom row up, so (x, y) sits at y * width + x; on a
    /// 512-wide texture, (256, 153) is index 78592.
    /// </summary>
    static Color32 Texel(Texture2D tex, int x, int y) => tex.GetPixels32()[y * tex.width + x];

    /// <summary>
    /// Lips mode switches which of the Reset button's persistent listeners run: in Lips, number 1
    /// is on and 2 is off, and ZoomOut turns them the other way. Because an Off listener is skipped
    /// on Invoke, Reset does a different job in each mode.
    /// </summary>
    [Fact]
    public void LipsModeSetsBrushTexturesColourToolCameraAndList()
    {
        Run("click Canvas/MakeUpDesk/Lips");
        Assert.Equal(GlobalVariables.Mode.Usta, GlobalVariables.currentMode);
        var reset = Get<Button>("Canvas/MakeUpDesk/Reset").onClick;
        Assert.Equal(UnityEventCallState.RuntimeOnly, reset.GetPersistentListenerState(1));
        Assert.Equal(UnityEventCallState.Off, reset.GetPersistentListenerState(2));
        Assert.True(Find("Canvas/MakeUpDesk/MirrorButton").activeSelf);
        Assert.False(Find("Canvas/MakeUpDesk/SideButton").activeSelf);
        Assert.False(Find("Canvas/MakeUpDesk/CopyButton").activeSelf);
        // Lips use a brush half size of 9 and paint the green set in the lipstick's colour.
        Assert.Equal(9, Paint.poludimenzija);
        Assert.Same(Shader.GetGreenTex(), Paint.teksturaFarbe);
        // bojaAlfe is a Color32, so the catalogue Color is cast to bytes before comparing.
        Assert.Equal((Color32)FarbanjeManager.colorLipstick.colorLipstick.color, Paint.bojaAlfe);
        Assert.True(Find("ToolHolder/Tools/Lipstick").activeSelf);
        Assert.Equal(new Vector3(38.3f, -2.27f, 11.115f), Find("ToolHolder/Tools").transform.localPosition);
        // The four lip colours are counted by the clone name the list gives its entries.
        Assert.Equal(4, Find("Canvas/List/ScrollView/Content").transform.Cast<Transform>().Count(t => t.name == "ButtonEmpty(Clone)"));
        Assert.Equal("usta", Get<Animator>("Main Camera").triggers.Last());

        // After 2.1 s the camera has reached the lips to within 0.005 units, and the painting
        // tests wait the same time before touching the face.
        Run("wait 2.1");
        Assert.True(Vector3.Distance(new Vector3(0.019f, 1.79f, -9.66f), Find("Main Camera").transform.position) < 0.005f);

        Run("click Canvas/MakeUpDesk/ZoomOut");
        Assert.Equal(GlobalVariables.Mode.Idle, GlobalVariables.currentMode);
        Assert.Equal(UnityEventCallState.Off, reset.GetPersistentListenerState(1));
        Assert.Equal(UnityEventCallState.RuntimeOnly, reset.GetPersistentListenerState(2));
        Assert.Equal("idle", Get<Animator>("Main Camera").triggers.Last());
    }

    /// <summary>
    /// Each other mode has its own half size and texture set: Eyes paints green at 9, Cheeks red at
    /// 20 and Liner red at 3, and all three show the side button that Lips hides.
    /// </summary>
    [Theory]
    [InlineData("Eyes", 9, false)]
    [InlineData("Cheeks", 20, true)]
    [InlineData("Liner", 3, true)]
    public void EachModeHasItsBrushAndTextureSet(string mode, int size, bool red)
    {
        Run("click Canvas/MakeUpDesk/" + mode);
        Assert.Equal(size, Paint.poludimenzija);
        Assert.Same(red ? Shader.GetRedTex() : Shader.GetGreenTex(), Paint.teksturaFarbe);
        Assert.True(Find("Canvas/MakeUpDesk/SideButton").activeSelf);
    }

    [Fact]
    public void ColourItemsSetBrushTagAndTool()
    {
        // Entry 2 is the glitter lipstick: it sets the brush colour, the glitter finish type, the
        // tag's Glitter image and the tool's material colour.
        Run("click Canvas/MakeUpDesk/Lips", "click " + Item + "2");
        var glitter = (LipstickItem)Parser.GetCategoryShop("Lipstick")[2];
        Assert.Equal((Color32)glitter.colorLipstick.color, Paint.bojaAlfe);
        Assert.Equal("glitter", Paint.lakType);
        Assert.True(Get<Image>("Canvas/MakeUpDesk/Lipstick/Tag/Glitter").enabled);
        Assert.Equal(glitter.colorLipstick.color, Mat("ToolHolder/Tools/Lipstick").GetColor("_Color"));

        // A clear colour shows the corrector and the tag's clear image.
        Run("click " + Item + "0");
        Assert.True(Find("ToolHolder/Tools/Corrector").activeSelf);
        Assert.False(Find("ToolHolder/Tools/Lipstick").activeSelf);
        Assert.True(Get<Image>("Canvas/MakeUpDesk/Lipstick/Tag/Clear").enabled);
        Assert.False(Get<Image>("Canvas/MakeUpDesk/Lipstick/Tag").enabled);
    }

    [Fact]
    public void PaidColourKeepsItsLockAndItsListenerOff()
    {
        // A locked colour's click listener is set to Off, and an Off persistent listener never
        // runs on Invoke, so clicking entry 3 applies nothing; entry 1 keeps RuntimeOnly.
        GlobalVariables.isUnlockAll = false;
        Run("click Canvas/MakeUpDesk/Lips");
        Assert.True(Find(Item + "3/Lock").activeSelf);
        Assert.Equal(UnityEventCallState.Off, Get<Button>(Item + "3").onClick.GetPersistentListenerState(0));
        Assert.Equal(UnityEventCallState.RuntimeOnly, Get<Button>(Item + "1").onClick.GetPersistentListenerState(0));
    }

    [Fact]
    public void TouchPaintsTheLipsInTheBrushColour()
    {
        Run("click Canvas/MakeUpDesk/Lips", "wait 2.1");
        // Three points from u 0.5 to 0.55 at v 0.3, read at (256, 153) from 0.5 * 512 = 256 and
        // 0.3 * 512 = 153.6.
        Stroke(OnFace(0.5f, 0.3f), OnFace(0.52f, 0.3f), OnFace(0.55f, 0.3f));
        Color32 c = Texel(Shader.GetGreenTex(), 256, 153);
        // The lipstick paints only the green set: the texel is mostly opaque with the brush's red
        // channel, while the glitter mask and the red set stay empty there.
        Assert.True(c.a > 200);
        Assert.Equal(Paint.bojaAlfe.r, c.r);
        Assert.Equal(0, Texel(Shader.GetGreenSljokiceTex(), 256, 153).a);
        Assert.Equal(0, Texel(Shader.GetRedTex(), 256, 153).a);

        // A glitter finish builds the glitter mask.
        Run("click " + Item + "2");
        // (0.4, 0.2) is read at (204, 102), from 204.8 and 102.4.
        Stroke(OnFace(0.4f, 0.2f), OnFace(0.42f, 0.2f), OnFace(0.44f, 0.2f));
        Assert.True(Texel(Shader.GetGreenSljokiceTex(), 204, 102).a > 0);

        // The clear colour only takes paint away, its soft edge too.
        Color32[] before = Shader.GetGreenTex().GetPixels32();
        Run("click " + Item + "0");
        Stroke(OnFace(0.51f, 0.3f));
        Color32[] after = Shader.GetGreenTex().GetPixels32();
        // Over every texel, at least one alpha must fall and none may rise.
        Assert.Contains(Enumerable.Range(0, after.Length), i => after[i].a < before[i].a);
        Assert.DoesNotContain(Enumerable.Range(0, after.Length), i => after[i].a > before[i].a);
    }

    [Fact]
    public void NothingIsPaintedOutsideTheRegionOffTheFaceOrWhereVertexColoursForbid()
    {
        Run("click Canvas/MakeUpDesk/Lips", "wait 2.1");
        Color32[] before = Shader.GetGreenTex().GetPixels32();
        // Three strokes that must leave the green set unchanged: v 0.6 is above the lips; u 2 puts
        // the point at x 0.45, past the face's span from -0.15 to 0.15; and the last comes after
        // every vertex colour of the collider mesh is set to opaque black.
        Stroke(OnFace(0.5f, 0.6f));
        Stroke(OnFace(2f, 0.3f));
        Mesh mesh = Get<MeshCollider>(Face).sharedMesh;
        mesh.colors32 = mesh.colors32.Select(c => new Color32(0, 0, 0, 255)).ToArray();
        Stroke(OnFace(0.5f, 0.3f));
        Assert.Equal(before, Shader.GetGreenTex().GetPixels32());
    }

    [Fact]
    public void MirrorPaintsBothSides()
    {
        // With mirror on, a texel matches its partner at 512 - x, here (204, 153) and (308, 153).
        Run("click Canvas/MakeUpDesk/Lips", "wait 2.1", "click Canvas/MakeUpDesk/MirrorButton");
        Assert.True(Find("Canvas/MakeUpDesk/MirrorButton/Marker").activeSelf);
        Stroke(OnFace(0.4f, 0.3f));
        Assert.True(Texel(Shader.GetGreenTex(), 204, 153).a > 0);
        Assert.Equal(Texel(Shader.GetGreenTex(), 204, 153), Texel(Shader.GetGreenTex(), 512 - 204, 153));

        // The glitter mask is mirrored too, the round brush's empty corners with it.
        Run("click " + Item + "2");
        Stroke(OnFace(0.4f, 0.35f), OnFace(0.41f, 0.35f));
        Color32[] mask = Shader.GetGreenSljokiceTex().GetPixels32();
        // Row 179 is 0.35 * 512 = 179.2, and column 207 lies between the stroke's 204.8 and 209.9.
        Assert.True(mask[179 * 512 + 207].a > 0);
        // Column x is compared with 512 - x; x starts at 1 because column 0 would pair with 512,
        // outside the texture.
        for (int y = 160; y < 200; y++) for (int x = 1; x < 512; x++) Assert.Equal(mask[y * 512 + x].a, mask[y * 512 + 512 - x].a);
    }

    [Fact]
    public void PointBrushStampsTheAtlas()
    {
        // Only a block in the atlas's middle is opaque: the stamp is centred on the touch.
        Paint.teksturaCetkice.SetPixels32(Enumerable.Range(0, 1024 * 1024).Select(i => System.Math.Abs(i % 1024 - 512) < 64 && System.Math.Abs(i / 1024 - 512) < 64 ? new Color32(255, 255, 255, 255) : new Color32()).ToArray());
        Run("click Canvas/MakeUpDesk/Lips", "wait 2.1", "click Canvas/MakeUpDesk/PointBrushQuater");
        Assert.True(Paint.teksturaSaBojenjem);
        Assert.Equal(4, Paint.scaleTex);
        Stroke(OnFace(0.5f, 0.3f));
        // The opaque block is 128 texels wide in the atlas; the checks expect paint 14 texels
        // either side of 256 but not 20, which fits 128 / 4 = 32 texels, 16 each side.
        Assert.True(Texel(Shader.GetGreenTex(), 256 + 14, 153).a > 0);
        Assert.True(Texel(Shader.GetGreenTex(), 256 - 14, 153).a > 0);
        Assert.Equal(0, Texel(Shader.GetGreenTex(), 256 + 20, 153).a);
    }

    [Fact]
    public void SideSwitchMovesMarkersToolAndCamera()
    {
        // On the right side the L marker goes off and R on, the tool moves to its right-hand
        // position and the camera gets the desniObraz trigger.
        Run("click Canvas/MakeUpDesk/Cheeks", "click Canvas/MakeUpDesk/SideButton");
        Assert.False(GlobalVariables.isLeftSide);
        Assert.False(Get<Image>("Canvas/MakeUpDesk/SideButton/L").enabled);
        Assert.True(Get<Image>("Canvas/MakeUpDesk/SideButton/R").enabled);
        Assert.Equal(new Vector3(37.454f, -3.454f, 17.765f), Find("ToolHolder/Tools").transform.localPosition);
        Assert.Equal("desniObraz", Get<Animator>("Main Camera").triggers.Last());
    }

    [Fact]
    public void CopyCopiesTheRegionToTheOtherSide()
    {
        Run("click Canvas/MakeUpDesk/Eyes", "wait 2.1");
        // 200/512 and 250/512 put the touch exactly on texel (200, 250).
        Stroke(OnFace(200 / 512f, 250 / 512f));
        Assert.True(Texel(Shader.GetGreenTex(), 200, 250).a > 0);
        // Copy puts column 200 on 311, that is 511 - 200, while the mirror test pairs x with 512 -
        // x.
        Assert.Equal(0, Texel(Shader.GetGreenTex(), 311, 250).a);
        Run("click Canvas/MakeUpDesk/CopyButton");
        Assert.Equal(Texel(Shader.GetGreenTex(), 200, 250), Texel(Shader.GetGreenTex(), 311, 250));

        // For the lips, copy only logs an error.
        Run("click Canvas/MakeUpDesk/Lips");
        // CopySimetric is called directly because the copy button is hidden in Lips, and the error
        // it logs is cleared so that Dispose, which fails on any logged error, passes.
        Get<FarbanjeManager>("Farbanje").CopySimetric();
        Assert.Contains(Errors, e => e.StartsWith("Za ovu opciju"));
        Debug.logs.Clear();
    }

    [Fact]
    public void ClearEmptiesTheModesRegionOrInIdleBothSets()
    {
        Run("click Canvas/MakeUpDesk/Eyes", "wait 2.1");
        Stroke(OnFace(200 / 512f, 250 / 512f));
        Run("click Canvas/MakeUpDesk/Reset", "click Canvas/PopUpYesNo/Yes");
        Assert.Equal(0, Texel(Shader.GetGreenTex(), 200, 250).a);

        // Green is painted again before red so that the idle reset can be seen to empty both sets.
        Stroke(OnFace(200 / 512f, 250 / 512f));
        Run("click Canvas/MakeUpDesk/Cheeks", "wait 2.1");
        Stroke(OnFace(0.8f, 0.3f));
        Assert.Contains(Shader.GetRedTex().GetPixels32(), c => c.a > 0);
        Run("click Canvas/MakeUpDesk/ZoomOut", "click Canvas/MakeUpDesk/Reset", "click Canvas/PopUpYesNo/Yes");
        Assert.DoesNotContain(Shader.GetRedTex().GetPixels32(), c => c.a > 0);
        Assert.DoesNotContain(Shader.GetGreenTex().GetPixels32(), c => c.a > 0);
    }

    [Fact]
    public void UndoStepsBackOneStrokeAtATime()
    {
        // Two strokes at u 0.4 and 0.6, read at x 204 and 307 (from 307.2), and one undo removes
        // only the later one.
        Run("click Canvas/MakeUpDesk/Lips", "wait 2.1");
        Stroke(OnFace(0.4f, 0.3f));
        Stroke(OnFace(0.6f, 0.3f));
        Run("click Canvas/MakeUpDesk/Undo");
        Assert.True(Texel(Shader.GetGreenTex(), 204, 153).a > 0);
        Assert.Equal(0, Texel(Shader.GetGreenTex(), 307, 153).a);

        // Painting goes on from the restored strokes.
        Stroke(OnFace(0.6f, 0.3f));
        // A third stroke and three undos bring the green set back to empty and leave one entry in
        // listUndo.
        Run("click Canvas/MakeUpDesk/Undo", "click Canvas/MakeUpDesk/Undo", "click Canvas/MakeUpDesk/Undo");
        Assert.DoesNotContain(Shader.GetGreenTex().GetPixels32(), c => c.a > 0);
        Assert.Single(Paint.listUndo);

        // At most maxUndo copies are kept.
        for (int i = 0; i < 7; i++) Stroke(OnFace(0.4f + i * 0.02f, 0.3f));
        Assert.Equal(5, Paint.listUndo.Count);
        Assert.Equal(5, Paint.listUndoMaskaSljokice.Count);

        // The history belongs to the set being painted: Undo in Cheeks leaves the red set empty.
        Run("click Canvas/MakeUpDesk/Cheeks", "click Canvas/MakeUpDesk/Undo");
        Assert.DoesNotContain(Shader.GetRedTex().GetPixels32(), c => c.a > 0);
        // The seven strokes from u 0.4 survive the undo of this one at 0.6, so 204 stays painted
        // and 307 is cleared.
        Run("click Canvas/MakeUpDesk/Lips", "wait 2.1");
        Stroke(OnFace(0.6f, 0.3f));
        Run("click Canvas/MakeUpDesk/Undo");
        Assert.Equal(0, Texel(Shader.GetGreenTex(), 307, 153).a);
        Assert.True(Texel(Shader.GetGreenTex(), 204, 153).a > 0);
    }

    [Fact]
    public void BrushesShaderAndZoom()
    {
        // SprejBrush and LargeBrush switch the brush kind and set half sizes of 100 and 20.
        Run("click Canvas/MakeUpDesk/SprejBrush");
        Assert.True(Paint.sprejCetkica);
        Assert.Equal(100, Paint.poludimenzija);
        Run("click Canvas/MakeUpDesk/LargeBrush");
        Assert.True(Paint.parametarskaCetkica);
        Assert.Equal(20, Paint.poludimenzija);

        // The Shader button flips the face material between shaderLow and shaderHigh and labels
        // itself ShaderLit after the first press.
        Run("click Canvas/MakeUpDesk/Shader");
        Assert.Equal("ShaderLit", Get<Text>("Canvas/MakeUpDesk/Shader/Text").text);
        Assert.Same(Get<FarbanjeManager>("Farbanje").shaderLow, Mat(Face).shader);
        Run("click Canvas/MakeUpDesk/Shader");
        Assert.Same(Get<FarbanjeManager>("Farbanje").shaderHigh, Mat(Face).shader);

        // 0.5 lies inside the slider's default 0..1 range; at that zoom the camera's z is -9.637,
        // compared to three decimal places.
        Run("slide Canvas/MakeUpDesk/Zoom 0.5");
        Assert.Equal(-9.637f, Find("Main Camera").transform.position.z, 3);
    }

    [Fact]
    public void PatternIsPaintedFromTheAtlasCellInItsColour()
    {
        var atlas = Get<PatternCreator>("PatternCreator").texPattern;
        // Only the 256 by 256 cell in the lowest rows and first columns is opaque, and since pixel
        // rows run from the bottom, this is the bottom-left cell.
        atlas.SetPixels32(Enumerable.Range(0, 1024 * 1024).Select(i => i % 1024 < 256 && i / 1024 < 256 ? new Color32(255, 255, 255, 255) : new Color32()).ToArray());
        // With no pattern nothing is painted.
        Run("click Canvas/FaceHairMenu/PaternLeft", "click " + Item + "0", "click Canvas/MakeUpDesk/Lips", "call Farbanje SetPatern");
        Assert.DoesNotContain(Shader.GetGreenTex().GetPixels32(), c => c.a > 0);
        // Pattern 1 and colour 2 are chosen on the face-hair menu, and Lips is entered again
        // before painting.
        Run("click Canvas/FaceHairMenu/PaternLeft", "click " + Item + "1", "click Canvas/FaceHairMenu/PaternColor", "click " + Item + "2");
        Run("click Canvas/MakeUpDesk/Lips", "call Farbanje SetPatern");
        // Texel (10, 10) falls inside the opaque cell, so it is fully opaque, and only its RGB is
        // compared with the pattern colour.
        Color32 c = Texel(Shader.GetGreenTex(), 10, 10);
        Assert.Equal(255, c.a);
        Assert.Equal((Color32)((ColorID)Parser.GetCategoryShop("Patern_RGB")[2]).color, new Color32(c.r, c.g, c.b, 255));

        // In glitter the mask takes the pattern over the whole texture.
        Run("click " + Item + "2", "call Farbanje SetPatern");
        Assert.Equal(255, Texel(Shader.GetGreenSljokiceTex(), 400, 400).a);
    }
}

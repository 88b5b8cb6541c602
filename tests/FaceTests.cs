/*
 * Drives the face and hair menus through the game's text commands and checks what each choice
 * leaves on the girl's data, her mesh blend shapes and her materials. Each test starts from the
 * game GameTest has started and waited on, clicks buttons and moves sliders by scene path, then
 * reads components back with Get, Mat and Find. List entries are reached as Item plus a number,
 * and the checks tie that number to the same index in the category's catalogue from
 * Parser.GetCategoryShop, as the hair colour check does with index 2. On Dispose a test also fails
 * if anything other than a plain message was logged.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FaceTests : GameTest
{
    /// <summary>
    /// A face type button sets the face texture, two body material colours and the skin blend
    /// shapes from that type's catalogue entry, which for African is index 1 of Skin.
    /// </summary>
    [Fact]
    public void FaceTypeSetsTextureBodyColoursAndSkinValues()
    {
        Run("click Canvas/FaceCustomMenu/African");
        var african = (SkinData)Parser.GetCategoryShop("Skin")[1];
        Assert.Equal("FaceAfricanTexture", Mat(Face).GetTexture("_MainTex").name);
        // Expected colours are byte values over 255, the 0..1 range Color uses, so 139/255 is
        // about 0.545.
        Assert.Equal(new Color(139 / 255f, 78 / 255f, 41 / 255f, 1), Mat("FaceMakeupReady/PLAYER/PLAYER_Girl_Body_Mesh_High_Heels_UVs").GetColor("_SkinColor"));
        Assert.Equal(new Color(150 / 255f, 118 / 255f, 93 / 255f, 1), Mat("FaceMakeupReady/PLAYER/PLAYER_Girl_Body_Mesh_High_Heels_UVs").GetColor("_FresnelColor"));
        // The same NoseWide value lands on blend shape 20 of the face mesh and 19 of the piercing
        // zones mesh; here and in the eye size test, the zones index is one less than the face
        // index.
        Assert.Equal(african.GetParam("NoseWide"), Get<SkinnedMeshRenderer>(Face).GetBlendShapeWeight(20));
        Assert.Equal(african.GetParam("NoseWide"), Get<SkinnedMeshRenderer>(Zones).GetBlendShapeWeight(19));
        // faceType stores the texture's name, not the button's.
        Assert.Equal("FaceAfricanTexture", Girl.girlData.faceType);

        Run("click Canvas/FaceCustomMenu/Asian");
        // A second face type applies on top of the first: Asian sets eyelash blend shape 4 to 80.
        Assert.Equal(80, Get<SkinnedMeshRenderer>("FaceMakeupReady/PLAYER/Eyelashes").GetBlendShapeWeight(4));
    }

    /// <summary>
    /// Picking a shape lights only its own marker and opens the shared SkinSlider with that shape's
    /// range and stored value; sliding then writes the value to the data and to every mesh that
    /// carries the shape.
    /// </summary>
    [Fact]
    public void FaceShapeSliderMarksItsButtonAndMovesEveryMeshOfThatName()
    {
        Run("click Canvas/FaceCustomMenu/EyesSize");
        Assert.True(Get<Image>("Canvas/FaceCustomMenu/EyesSize/Marker").enabled);
        Assert.False(Get<Image>("Canvas/FaceCustomMenu/Brows/Marker").enabled);
        var slider = Get<Slider>("Canvas/FaceCustomMenu/SkinSlider");
        Assert.True(slider.gameObject.activeSelf);
        Assert.Equal(60, slider.maxValue);
        Assert.Equal(Girl.girlData.skinData.GetParam("EyesSize"), slider.value);

        // 45 lies inside the 0..60 range checked above, so clamping leaves it unchanged.
        Run("slide Canvas/FaceCustomMenu/SkinSlider 45");
        Assert.Equal(45, Girl.girlData.skinData.GetParam("EyesSize"));
        Assert.Equal(45, Get<SkinnedMeshRenderer>(Face).GetBlendShapeWeight(26));
        Assert.Equal(45, Get<SkinnedMeshRenderer>(Zones).GetBlendShapeWeight(25));
        Assert.Equal(45, Get<SkinnedMeshRenderer>("FaceMakeupReady/PLAYER/Eyelashes").GetBlendShapeWeight(11));
    }

    [Fact]
    public void EyeShapesGoToBothEyesAndMouthSmallRunsInverted()
    {
        // Eye dilation has no single mesh: the value goes to blend shape 0 of both eye meshes.
        Run("click Canvas/FaceCustomMenu/EyeDialation", "slide Canvas/FaceCustomMenu/SkinSlider 33");
        Assert.Equal(33, Get<SkinnedMeshRenderer>("FaceMakeupReady/PLAYER/EyeAltL").GetBlendShapeWeight(0));
        Assert.Equal(33, Get<SkinnedMeshRenderer>("FaceMakeupReady/PLAYER/EyeAltR").GetBlendShapeWeight(0));

        // MouthSmall runs backwards on a 0..40 slider: the slider shows 40 minus the stored value,
        // and sliding to 25 stores 40 - 25 = 15, which the face mesh's blend shape 7 then takes.
        Run("click Canvas/FaceCustomMenu/MouthSmall");
        var slider = Get<Slider>("Canvas/FaceCustomMenu/SkinSlider");
        Assert.Equal(40, slider.maxValue);
        Assert.Equal(40 - Girl.girlData.skinData.GetParam("MouthSmall"), slider.value);
        Run("slide Canvas/FaceCustomMenu/SkinSlider 25");
        Assert.Equal(15, Girl.girlData.skinData.GetParam("MouthSmall"));
        Assert.Equal(15, Get<SkinnedMeshRenderer>(Face).GetBlendShapeWeight(7));
    }

    /// <summary>
    /// The hair tab marks its button, shows the hair colour button instead of the brow one, and
    /// fills the list from the catalogue, whose second entry is Hair02 and whose third shows no
    /// lock.
    /// </summary>
    [Fact]
    public void HairListShowsTheCatalogueAndAppliesModelAndColour()
    {
        Run("click Canvas/FaceHairMenu/Hair");
        Assert.True(Get<Image>("Canvas/FaceHairMenu/Hair/Marker").enabled);
        Assert.True(Find("Canvas/FaceHairMenu/HairColor").activeSelf);
        Assert.False(Find("Canvas/FaceHairMenu/BrowColor").activeSelf);
        Assert.Equal("Hair02", Get<Image>(Item + "1/Thumb").sprite.name);
        Assert.False(Find(Item + "2/Lock").activeSelf);

        Run("click " + Item + "1");
        Assert.Equal("Hair02", Girl.girlData.hairItem.meshName);
        // Choosing a model leaves only that model's renderer enabled among the three haircuts.
        Assert.Equal(new[] { false, true, false }, new[] { "Hair01", "Hair02", "Hair03" }.Select(h => Get<SkinnedMeshRenderer>("FaceMakeupReady/Haircuts/" + h).enabled));

        // A hair colour goes to every haircut's material, hidden ones included, and to the face
        // material's _HairColor.
        Run("click Canvas/FaceHairMenu/HairColor", "click " + Item + "2");
        Color colour = ((ColorID)Parser.GetCategoryShop("Hair_RGB")[2]).color;
        Assert.Equal(colour, Girl.girlData.hairItem.colorHair.color);
        Assert.All(new[] { "Hair01", "Hair02", "Hair03" }, h => Assert.Equal(colour, Mat("FaceMakeupReady/Haircuts/" + h).GetColor("_Color")));
        Assert.Equal(colour, Mat(Face).GetColor("_HairColor"));
    }

    [Fact]
    public void BrowEyeAndLashListsApplyTheirItems()
    {
        // Item 1 is clicked twice for two different lists: first the brow model, which moves the
        // face's _Brows offset to 0.02 in y and records brow_2, then the brow colour.
        Run("click Canvas/FaceHairMenu/Brow", "click " + Item + "1", "click Canvas/FaceHairMenu/BrowColor", "click " + Item + "1");
        Assert.Equal(0.02f, Mat(Face).GetTextureOffset("_Brows").y);
        Assert.Equal(((ColorID)Parser.GetCategoryShop("Brow_RGB")[1]).color, Mat(Face).GetColor("_BrowColor"));
        Assert.Equal("brow_2", Girl.girlData.browItem.idBrow);

        // The eye colour is read from EyeAltR's shared material, and entry 1 records eye_col_2.
        Run("click Canvas/FaceHairMenu/Eye", "click " + Item + "1");
        Assert.Equal(((ColorID)Parser.GetCategoryShop("Eye_RGB")[1]).color, Get<Renderer>("FaceMakeupReady/PLAYER/EyeAltR").sharedMaterial.GetColor("_EyeColor"));
        Assert.Equal("eye_col_2", Girl.girlData.eyeItem.colorEye.idColor);

        // Lash model 2 shows Eyelashes03; the base colour goes to _Color2 and the edge colour to
        // _Color1.
        Run("click Canvas/FaceHairMenu/Eyelashe", "click " + Item + "2", "click Canvas/FaceHairMenu/EyelasheBase", "click " + Item + "1",
            "click Canvas/FaceHairMenu/EyelasheEdge", "click " + Item + "1");
        Material lashes = Mat("FaceMakeupReady/PLAYER/Eyelashes");
        Assert.Equal("Eyelashes03", lashes.GetTexture("_Eyelashes").name);
        Assert.Equal(((ColorID)Parser.GetCategoryShop("Eyelashe_RGB_Base")[1]).color, lashes.GetColor("_Color2"));
        Assert.Equal(((ColorID)Parser.GetCategoryShop("Eyelashe_RGB_Edge")[1]).color, lashes.GetColor("_Color1"));
        Assert.Equal("lash_edge_2", Girl.girlData.eyelasheItem.colorEdge.idColor);
    }

    [Fact]
    public void PaidItemsKeepTheirLockUntilAllIsUnlocked()
    {
        // isUnlockAll is static game state; with it off, the first hair entry has no lock and the
        // third keeps one.
        GlobalVariables.isUnlockAll = false;
        Run("click Canvas/FaceHairMenu/Hair");
        Assert.False(Find(Item + "0/Lock").activeSelf);
        Assert.True(Find(Item + "2/Lock").activeSelf);
    }

    [Fact]
    public void ResetOfHairAndFaceKeepsSkinAndPiercings()
    {
        // Hair, eye colour, a brow shape and a piercing are all moved off their starting values so
        // the reset can show which ones it restores and which it keeps.
        Run("click Canvas/FaceHairMenu/Hair", "click " + Item + "2", "click Canvas/FaceHairMenu/Eye", "click " + Item + "2");
        Run("click Canvas/FaceCustomMenu/Brows", "slide Canvas/FaceCustomMenu/SkinSlider 44");
        Girl.girlData.listPiercingItem[3].meshName = "Ring01";

        Run("click Canvas/FaceHairMenu/Reset");
        // Reset first asks with the first pop-up text, and the values are checked only after Yes.
        Assert.Equal(LanguageManager.listPopUpText[0].pitanje, Get<Text>("Canvas/PopUpYesNo/Question").text);
        Run("click Canvas/PopUpYesNo/Yes");

        Assert.Equal("Hair01", Girl.girlData.hairItem.meshName);
        Assert.True(Get<SkinnedMeshRenderer>("FaceMakeupReady/Haircuts/Hair01").enabled);
        Assert.Equal("eye_col_1", Girl.girlData.eyeItem.colorEye.idColor);
        Assert.Equal(44, Girl.girlData.skinData.GetParam("Brows"));
        Assert.Equal("Ring01", Girl.girlData.listPiercingItem[3].meshName);
    }

    [Fact]
    public void BackgroundTakesItsTexture()
    {
        // SetBackGround with 2 puts texture Bg_2 on the background's material.
        Run("call Aplikacija SetBackGround 2");
        Assert.Equal("Bg_2", Mat("Background").GetTexture("_MainTex").name);
    }
}

using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{

    [Fact]
    public void CatalogueFillsCategoriesDefaultsAndToolColours()
    {
        foreach (string category in new[] { "Hair", "Hair_RGB", "Brow", "Brow_RGB", "Eye_RGB", "Eyelashe", "Eyelashe_RGB_Base", "Eyelashe_RGB_Edge",
            "Powder", "Eyeshadow", "Eyeliner", "Lipstick", "Skin", "Patern", "Patern_RGB", "Piercing", "Piercing_Ring", "Piercing_Point", "Piercing_RGB" })
            Assert.NotEmpty(Parser.GetCategoryShop(category));
        Assert.Null(Parser.GetCategoryShop("Nothing"));

        GirlData d = GlobalVariables.girlDataDefault;
        Assert.Equal("Hair01", d.hairItem.meshName);
        Assert.Same(Parser.GetCategoryShop("Hair_RGB")[0], d.hairItem.colorHair);
        Assert.Equal("Eyelashes01", d.eyelasheItem.texName);
        Assert.Equal("null", d.paternItem.materialTextura);
        Assert.All(d.listPiercingItem, p => Assert.Equal("null", p.meshName));
        // The "null" piercing is offered in both the ring and the point list.
        Assert.Contains(Parser.GetCategoryShop("Piercing")[0], Parser.GetCategoryShop("Piercing_Ring"));
        Assert.Contains(Parser.GetCategoryShop("Piercing")[0], Parser.GetCategoryShop("Piercing_Point"));

        // The tools start in the second colour of their category.
        foreach (var (tool, category) in new[] { ("Lipstick", "Lipstick"), ("Powder", "Powder"), ("Eyeshadow", "Eyeshadow"), ("Eyeliner", "Eyeliner") })
        {
            var second = (LipstickItem)Parser.GetCategoryShop(category)[1];
            Assert.Equal(second.colorLipstick.color, Get<MeshRenderer>("ToolHolder/Tools/" + tool).sharedMaterials[0].color);
        }
        Assert.Same(Parser.GetCategoryShop("Lipstick")[1], FarbanjeManager.colorLipstick);
    }

    [Fact]
    public void TheGameStartsWithTheDefaultFace()
    {
        var face = Get<SkinnedMeshRenderer>(Face);
        Assert.StartsWith("FaceEuropeTexture", face.sharedMaterials[0].GetTexture("_MainTex").name);
        Assert.Equal(new Color(236 / 255f, 169 / 255f, 111 / 255f, 1), Get<SkinnedMeshRenderer>("FaceMakeupReady/PLAYER/PLAYER_Girl_Body_Mesh_High_Heels_UVs").sharedMaterials[0].GetColor("_SkinColor"));

        // The catalogue's European skin values on the head, the piercing zones, the eyes and the lashes.
        var europe = (SkinData)Parser.GetCategoryShop("Skin")[0];
        var zones = Get<SkinnedMeshRenderer>("FaceMakeupReady/PLAYER/PLAYER_Girl_Face_Mesh_Piercing_Zones");
        Assert.Equal(europe.GetParam("HeadWidth"), face.GetBlendShapeWeight(37));
        Assert.Equal(europe.GetParam("HeadWidth"), zones.GetBlendShapeWeight(36));
        Assert.Equal(europe.GetParam("EyeSize"), Get<SkinnedMeshRenderer>("FaceMakeupReady/PLAYER/EyeAltL").GetBlendShapeWeight(1));
        Assert.Equal(europe.GetParam("Brows"), Get<SkinnedMeshRenderer>("FaceMakeupReady/PLAYER/Eyelashes").GetBlendShapeWeight(12));

        // The default haircut alone is shown.
        Assert.True(Get<SkinnedMeshRenderer>("FaceMakeupReady/Haircuts/Hair01").enabled);
        Assert.False(Get<SkinnedMeshRenderer>("FaceMakeupReady/Haircuts/Hair02").enabled);

        // The colour tags show the start colours, and the store buttons are hidden.
        Assert.Equal(FarbanjeManager.colorPowder.colorLipstick.color, Get<Image>("Canvas/MakeUpDesk/Powder/Tag").color);
        Assert.False(Find("Canvas/Shop/UnlockAll").activeSelf);

        // A first run makes the save folders and list, and the prefs.
        Assert.True(File.Exists(Path.Combine(data, "Save/XML/SavedItems.xml")));
        Assert.True(Directory.Exists(Path.Combine(data, "Save/Textures")));
        Assert.Equal(1, PlayerPrefs.GetInt("isFirstStart"));
        Assert.Equal(2, PlayerPrefs.GetInt("SaveIndex"));

        // The two native ad covers are made and parked off screen.
        var holder = Find("Canvas/NativeAdsMasterHolder").transform;
        Assert.Equal(new[] { "NativeAdCover", "NativeAdCover2" }, holder.Cast<Transform>().Select(t => t.name).Where(n => n.StartsWith("NativeAdCover")).ToArray());
    }
}

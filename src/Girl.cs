/*
 * Keeps the girl's GirlData and applies it to what is shown. Face texture and skin shape go
 * through FaceShader and FaceGeometry, and hair, brows, eyes and eyelashes through FaceShader and
 * the eye material. The pattern goes through PatternCreator and the piercings through
 * PiercingManager. Each setter first writes into girlData and then updates the visuals, so
 * girlData mirrors the screen. SetGirlData and SetHairFaceMenu replay a whole GirlData through
 * these same setters. The colour setters ignore a null ColorID and leave the previous colour in
 * place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Girl : MonoBehaviour
{
    public Aplikacija aplikacija;
    public GirlData girlData;
    public FaceGeometry faceGeometry;

    public Material matEye;
    public Material matEyelashe;

    public FaceShader faceShader;
    public PatternCreator patternCraetor;
    public PiercingManager piercingManger;

    /// <summary>
    /// The literal string "null" marks that no skin button has been pressed yet.
    /// SetFaceSkinSliderCurrent does nothing while the field holds it.
    /// </summary>
    public string curretnSkinSliderName = "null";
    void Start()
    {
        // girlData must exist before the defaults are written into it, so it is created first.
        girlData = new GirlData();
        // A fresh model starts from the catalogue's defaults: the European face and skin, hair,
        // face, pattern and piercings.
        SetDefultGirl();
    }

    /// <summary>
    /// Sets the face texture and body from skin.texName, copies the skin parameters into
    /// girlData.skinData and then pushes all of them to the geometry.
    /// </summary>
    public void SetFaceSkinData(SkinData skin)
    {
        girlData.faceType = skin.texName;
        Texture2D tex = GlobalVariables.GetTexture2D(girlData.faceType);
        faceShader.SetFaceTexture(tex);
        faceShader.SetBody(skin.texName);

        girlData.skinData.SetSkinData(skin);
        faceGeometry.SetAllSkinParam(girlData.skinData);


        // The coroutine is started by name, so renaming ClearMemory would stop it starting without
        // any compile error.
        StartCoroutine("ClearMemory");
    }


    /// <summary>
    /// Maps the three face textures to entries 0, 1 and 2 of the "Skin" shop category. That
    /// category must keep the European, African and Asian skins in that order. An unknown name logs
    /// an error and leaves target null.
    /// </summary>
    public void SetFaceType(string texName)
    {
        girlData.faceType = texName;
        Texture2D tex = GlobalVariables.GetTexture2D(girlData.faceType);
        faceShader.SetFaceTexture(tex);
        faceShader.SetBody(texName);


        var skin = Parser.GetCategoryShop("Skin");

        SkinData target = null;
        switch (texName)
        {
            case "FaceEuropeTexture":
                target =  (SkinData)skin[0];
                break;
            case "FaceAfricanTexture":
                target = (SkinData)skin[1];
                break;
            case "FaceAsianTexture":
                target = (SkinData)skin[2];
                break;
            default:
                Debug.LogError("Takvo stogod ne postoji!!!");
                break;
        }

        girlData.skinData.SetSkinData(target);
        faceGeometry.SetAllSkinParam(girlData.skinData);

        StartCoroutine("ClearMemory");
    }

    /// <summary>
    /// Waits one frame before unloading, so assets replaced by this frame's calls can already be
    /// unreferenced when UnloadUnusedAssets runs.
    /// </summary>
    IEnumerator ClearMemory()
    {
        yield return null;
        Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// Clears every skin button's highlight, enables the first child Image of the pressed button as
    /// its highlight and uses the button's GameObject name as the parameter key.
    /// </summary>
    public void SetFaceSkinSlider(Button b)
    {
        aplikacija.ResetSkinButtons();
        b.transform.GetChild(0).GetComponent<Image>().enabled = true;
        curretnSkinSliderName = b.gameObject.name;

        SetFaceSkinSliderCurrent();
    }

    public void SetFaceSkinSliderCurrent()
    {
        if (curretnSkinSliderName != "null")
        {
            // Any exception from reading the parameter or setting the slider is logged together
            // with the key and not rethrown.
            try
            {
                float sliderValue = girlData.skinData.GetParam(curretnSkinSliderName);
                aplikacija.SetSlider(curretnSkinSliderName, sliderValue);
            }
            catch
            {
                Debug.LogError("Problem kod iscitavanja kategorije " + curretnSkinSliderName);
            }
        }
    }

    public void ChangeFaceSkinSlider()
    {
        float sliderValue = aplikacija.skinSlider.value;

        // MouthSmall runs in reverse. With maxValue 1 and the slider at 0.3, the value 0.7 is
        // stored.
        if (curretnSkinSliderName == "MouthSmall")
            sliderValue = aplikacija.skinSlider.maxValue - sliderValue;

        // Only the one SkinItem that changed is sent to the geometry, not the whole skin set.
        SkinItem skinItem = girlData.skinData.SetParamGetIndex(curretnSkinSliderName, sliderValue);
        faceGeometry.SetSkinParam(skinItem);
    }

    /// <summary>
    /// The colour is applied separately by SetHairColor. SetHairFaceMenu calls the two in that
    /// order.
    /// </summary>
    public void SetHairModel(HairItem model)
    {
        girlData.hairItem.SetItemNoColor(model);
        faceShader.SetHairModel(model.meshName);
    }

    public void SetHairColor(ColorID colID)
    {
        if (colID != null)
        {
            girlData.hairItem.colorHair = colID;
            faceShader.SetHairColor(colID.color);
        }
    }


    public void SetBrowModel(BrowItem model)
    {
        girlData.browItem.SetItemNoColor(model);
        faceShader.SetBrowOffset(model.positionY);
    }

    public void SetBrowColor(ColorID colID)
    {
        if (colID != null)
        {
            girlData.browItem.colorBrow = colID;
            faceShader.SetBrowColor(colID.color);
        }
    }


    public void SetEyeColor(ColorID colID)
    {
        if (colID != null)
        {
            girlData.eyeItem.colorEye = colID;
            SetEyeColor(colID.color);
        }
    }
    /// <summary>
    /// Writes _EyeColor on the shared matEye material, so every renderer using that material
    /// changes.
    /// </summary>
    void SetEyeColor(Color col)
    {
        matEye.SetColor("_EyeColor", col);
    }


    public void SetEyelasheModel(EyelasheItem model)
    {
        // Loads from Resources/Textures/Eyelashes/ using the item's texName.
        Texture2D tex = (Texture2D)Resources.Load(@"Textures/Eyelashes/" + model.texName);

        faceShader.SetEyelasheTexture(tex);
        girlData.eyelasheItem.SetItemNoColor(model);
    }

    public void SetEyelasheColorBase(ColorID colID)
    {
        if (colID != null)
        {
            girlData.eyelasheItem.colorBase = colID;
            faceShader.SetEyelasheColorBase(colID.color);
        }
    }

    public void SetEyelasheColorEdge(ColorID colID)
    {
        if (colID != null)
        {
            girlData.eyelasheItem.colorEdge = colID;
            faceShader.SetEyelasheColorEdge(colID.color);
        }
    }


    /// <summary>
    /// Applies skin first, then hair and face items, then the pattern colour before the pattern
    /// item, and the piercings last.
    /// </summary>
    public void SetGirlData(GirlData gData)
    {
        SetFaceSkinData(gData.skinData);
        SetHairFaceMenu(gData);
        patternCraetor.SetPaternColor(gData.paternItem.colorPatern);
        patternCraetor.SetPaternItemLoad(gData.paternItem);

        piercingManger.SetListPiercing(gData);
    }

    /// <summary>
    /// Resets hair, face items and pattern to the defaults but leaves skin and piercings as they
    /// are. SetDefaultListPiercing resets the piercings separately.
    /// </summary>
    public void SetDefaultHairFaceMenu()
    {
        SetHairFaceMenu(GlobalVariables.girlDataDefault);

        patternCraetor.SetPaternColor(GlobalVariables.girlDataDefault.paternItem.colorPatern);
        patternCraetor.SetPaternItemLoad(GlobalVariables.girlDataDefault.paternItem); 
    }

    public void SetHairFaceMenu(GirlData gData)
    {
        SetHairModel(gData.hairItem);
        SetHairColor(gData.hairItem.colorHair);

        SetBrowModel(gData.browItem);
        SetBrowColor(gData.browItem.colorBrow);

        SetEyeColor(gData.eyeItem.colorEye);

        SetEyelasheModel(gData.eyelasheItem);
        SetEyelasheColorBase(gData.eyelasheItem.colorBase);
        SetEyelasheColorEdge(gData.eyelasheItem.colorEdge);
    }

    public void SetDefaultListPiercing()
    {
        piercingManger.SetListPiercing(GlobalVariables.girlDataDefault);
    }

    public void SetDefultGirl()
    {
        SetGirlData(GlobalVariables.girlDataDefault);
    }
}

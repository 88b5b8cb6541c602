/*
 * Routes UI actions to the Farbanje painter on the same GameObject: brush size and kind, paint
 * colour, the head shader toggle, and choices that depend on GlobalVariables.currentMode (Usta,
 * Senka, Obrazi, Liner). Four static LipstickItem fields keep the last colour chosen for each
 * mode. SetMode reads the slot for the current mode and passes it to SetMakeUpColor, which writes
 * it back and pushes it to Aplikacija and to farbanje. Awake must find Farbanje before Start
 * selects the small brush, so the component has to sit on this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarbanjeManager : MonoBehaviour
{

    /// <summary>
    /// Public, but Awake overwrites it with the Farbanje found on this GameObject, so a value
    /// assigned in the Inspector is replaced.
    /// </summary>
    public Farbanje farbanje;
    /// <summary>
    /// The four static slots are shared by every FarbanjeManager. They start null and are filled
    /// only by SetMakeUpColor.
    /// </summary>
    public static LipstickItem colorPowder;
    public static LipstickItem colorLipstick;
    public static LipstickItem colorEyeshadow;
    public static LipstickItem colorEyeliner;

    public Renderer renderHead;
    public Shader shaderHigh;
    public Shader shaderLow;
    public Text btnChange;

    public GameObject cameraGlobal;
    Vector3 startPosition;
    void Awake ()
    {
        farbanje = GetComponent<Farbanje>();
    }
	void Start ()
    {
        GetSmallBrush();

        // Vector3 is a struct, so this keeps a snapshot of the camera position at Start that later
        // camera moves do not change.
        startPosition = new Vector3(cameraGlobal.transform.position.x, cameraGlobal.transform.position.y, cameraGlobal.transform.position.z);
    }


    /// <summary>
    /// Points the painter at the Renderer of the active scene object with this exact name.
    /// </summary>
    void SetNailForPaint(string name)
    {
        GameObject go = GameObject.Find(name);
        farbanje.rendererTrenutnogNokta = go.GetComponent<Renderer>();
    }

    /// <summary>
    /// Paints the girl's current pattern cell from the PatternCreator's atlas, in its colour; the
    /// "null" pattern paints nothing.
    /// </summary>
    public void SetPatern()
    {
        PatternCreator patternCreator = GameObject.Find("PatternCreator").GetComponent<PatternCreator>();
        PaternItem item = Aplikacija.girlGlobal.girlData.paternItem;
        if (item.materialTextura == "null")
        {
            return;
        }
        farbanje.SetPatern(patternCreator.texPattern, item.texOffsetX, item.texOffsetY, item.colorPatern.color);
    }

    /// <summary>
    /// The values 3, 9 and 20 are passed straight to SetParametarskuCetkicu. SetMode picks medium
    /// for Usta and Senka, large for Obrazi and small for Liner, and Start picks small.
    /// </summary>
    public void GetSmallBrush()
    {
        farbanje.SetParametarskuCetkicu(3);
    }

    public void GetMediumBrush()
    {
        farbanje.SetParametarskuCetkicu(9);
    }
    public void GetLargeBrush()
    {
        farbanje.SetParametarskuCetkicu(20);
    }

    /// <summary>
    /// The point brushes pass 1, 2 and 4 to SetTeksturaCetkicu.
    /// </summary>
    public void GetPointBrushFull()
    {
        farbanje.SetTeksturaCetkicu(1);
        Debug.Log("GetPointBrushFull()");
    }
    public void GetPointBrushHalf()
    {
        farbanje.SetTeksturaCetkicu(2);
        Debug.Log("GetPointBrushHalf()");
    }
    public void GetPointBrushQuater()
    {
        farbanje.SetTeksturaCetkicu(4);
        Debug.Log("GetPointBrushQuater()");
    }

    public void GetSprejCetkicu()
    {
        farbanje.SetSprejCetkicu();
    }

    /// <summary>
    /// SetMode later overwrites lakType with the stored item's type, so a type set here lasts only
    /// until the mode changes.
    /// </summary>
    public void ChangeColor(Color32 color, string type)
    {
        farbanje.SetBrush(color);
        farbanje.lakType = type;
    }


    /// <summary>
    /// The toggle keeps no state of its own besides the button label. Any text other than
    /// "ShaderPhisics" takes the second branch. Because renderer.material is used, the shader
    /// change applies to this renderer's own material instance.
    /// </summary>
    public void ChangeShader()
    {
        if(btnChange.text == "ShaderPhisics")
        {
            btnChange.text = "ShaderLit";
            renderHead.material.shader = shaderLow;
        }
        else
        {
            btnChange.text = "ShaderPhisics";
            renderHead.material.shader = shaderHigh;
        }
    }

    /// <summary>
    /// Each branch sets the static isRed flag and a brush size, then picks that mode's stored
    /// colour. Idle, ShareIdle and None match no case, so litem stays null.
    /// </summary>
    public void SetMode()
    {
        LipstickItem litem =null;
        switch(GlobalVariables.currentMode)
        {
            case GlobalVariables.Mode.Usta:
                Farbanje.isRed = false;
                GetMediumBrush();
                litem = colorLipstick;
                break;
            case GlobalVariables.Mode.Senka:
                Farbanje.isRed = false;
                GetMediumBrush();
                litem = colorEyeshadow;
                break;
            case GlobalVariables.Mode.Obrazi:
                Farbanje.isRed = true;
                GetLargeBrush();
                litem = colorPowder;
                break;
            case GlobalVariables.Mode.Liner:
                Farbanje.isRed = true;
                GetSmallBrush();
                litem = colorEyeliner;
                break;
        }
        // Stores the same item back into its slot and refreshes the Aplikacija colour tag and
        // farbanje.bojaAlfe before the edit texture is prepared.
        SetMakeUpColor(litem);

        farbanje.SetTextureForEdit();
        farbanje.lakType = litem.type;
    }

    /// <summary>
    /// Writes the item into the static slot and Aplikacija tag for the current mode. The alpha
    /// colour is taken from color.colorLipstick.color in every mode, including ones no case
    /// matches.
    /// </summary>
    public void SetMakeUpColor(LipstickItem color)
    {
        switch (GlobalVariables.currentMode)
        {
            case GlobalVariables.Mode.Usta:
                colorLipstick = color;
                Aplikacija.Instance.SetColorTagLipstick(color);
                break;
            case GlobalVariables.Mode.Senka:
                colorEyeshadow = color;
                Aplikacija.Instance.SetColorTagEyeshadow(color);
                break;
            case GlobalVariables.Mode.Obrazi:
                colorPowder = color;
                Aplikacija.Instance.SetColorTagPowder(color);
                break;
            case GlobalVariables.Mode.Liner:
                colorEyeliner = color;
                Aplikacija.Instance.SetColorTagEyeliner(color);
                break;
        }
        farbanje.bojaAlfe = color.colorLipstick.color;
    }

    /// <summary>
    /// Copies the current mode's design to the other side, as chosen by GlobalVariables.isLeftSide.
    /// For Usta it only logs an error and copies nothing.
    /// </summary>
    public void CopySimetric()
    {
        switch (GlobalVariables.currentMode)
        {
            case GlobalVariables.Mode.Usta:
                Debug.LogError("Za ovu opciju dugme treba da se skloni sa ekrana.");
                break;
            case GlobalVariables.Mode.Senka:
                farbanje.CopyTexFromSenka(GlobalVariables.isLeftSide);
                break;
            case GlobalVariables.Mode.Obrazi:
                farbanje.CopyTexFromObraz(GlobalVariables.isLeftSide);
                break;
            case GlobalVariables.Mode.Liner:
                farbanje.CopyTexFromLiner(GlobalVariables.isLeftSide);
                break;
        }
    }

    /// <summary>
    /// Clears only the current mode's part on the current side. Any mode without a case resets the
    /// whole texture instead.
    /// </summary>
    public void ClearCurretnPartDesign()
    {
        switch (GlobalVariables.currentMode)
        {
            case GlobalVariables.Mode.Usta:
                farbanje.ClearTextFromUsta(GlobalVariables.isLeftSide);
                break;
            case GlobalVariables.Mode.Senka:
                farbanje.ClearTextFromSenka(GlobalVariables.isLeftSide);
                break;
            case GlobalVariables.Mode.Obrazi:
                farbanje.ClearTextFromObraz(GlobalVariables.isLeftSide);
                break;
            case GlobalVariables.Mode.Liner:
                farbanje.ClearTextFromLiner(GlobalVariables.isLeftSide);
                break;
            default:
                farbanje.ResetTexture();
                break;
        }
    }

}

/*
 * Captures a square screenshot for sharing and sends it out. ShareDesign hides the UI camera and
 * shows the app logo, then grabs the middle square of the screen at the end of a frame. It saves
 * that square as ShareScreenShoot.png under the data path and shows it in the given Image.
 * ShareTo(string) records the target and either fills in the text or sends at once, and ShareTo()
 * sends the saved file and text.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.Unity.Samples;

public class ShareManager : MonoBehaviour
{
    private Texture2D textureShare;
    public Image uiImgShare;

    private Camera interfejsCamera;

    public GameObject appLogo;

    private FacebookManager facebookManager;

    private Sprite sprite;

    public bool grab;

    //Input
    public InputField inputShareText;

    private string functionShare = string.Empty;

    private void Awake()
    {
        interfejsCamera = GameObject.Find("UiCamera").GetComponent<Camera>();
        appLogo.SetActive(false);

        facebookManager = GameObject.Find("FacebookManager").GetComponent<FacebookManager>();
    }

    public void SetShareDesign(Image img)
    {
        if (img != null)
        {
            uiImgShare = img;
            StartCoroutine("ShareDesign");
        }
        else
        {
            Debug.LogError("SetShareDesign get null for Image UI");
        }
    }

    IEnumerator ShareDesign()
    {
        interfejsCamera.enabled = false;
        appLogo.SetActive(true);

        // The previous sprite and texture are destroyed before a new capture replaces them.
        uiImgShare.sprite = null;
        DestroyImmediate(sprite);

        yield return null;

        DestroyImmediate(textureShare);

        yield return null;

        // ReadPixels reads what has already been rendered, so this waits for the end of a frame
        // drawn without the UI camera.
        yield return new WaitForEndOfFrame();

        textureShare = new Texture2D(Screen.width, Screen.width, TextureFormat.RGB24, false);

        // For a 1080x1920 portrait screen, y = (1920 - 1080) / 2 = 420, which gives the middle
        // 1080x1080 square.
        textureShare.ReadPixels(new Rect(0, (Screen.height - Screen.width) / 2, Screen.width, Screen.width), 0, 0);
        textureShare.Apply(false, false);

        yield return null;

        yield return new WaitForEndOfFrame();

        byte[] bytes = textureShare.EncodeToPNG();
        File.WriteAllBytes(GlobalVariables.GetDataPath() + "/ShareScreenShoot.png", bytes);

        if (textureShare != null)
        {
            // The texture is already square, so this rect starts at y = 0 and covers all of it.
            sprite = Sprite.Create(textureShare, new Rect(0, (textureShare.height - textureShare.width) / 2, textureShare.width, textureShare.width), new Vector2(0, 0));
            uiImgShare.sprite = sprite;
        }
        else
        {
            Debug.LogError("Textura screen shoot shared je prazna - null");
        }

        interfejsCamera.enabled = true;
        appLogo.SetActive(false);
    }

    /// <summary>
    /// Unity calls OnPostRender only on a script attached to a camera. Setting grab then captures
    /// the same square after that camera renders.
    /// </summary>
    void OnPostRender()
    {
        if (grab)
        {
            textureShare = new Texture2D(Screen.width, Screen.width, TextureFormat.RGB24, false);

            textureShare.ReadPixels(new Rect(0, (Screen.height - Screen.width) / 2, Screen.width, Screen.width), 0, 0);
            textureShare.Apply(false, false);

            grab = false;
        }
    }

    public void ShareTo(string fun)
    {
        functionShare = fun;
        switch (functionShare)
        {
            case "ShareToFacebook":
                inputShareText.text = " ";
                break;
            case "ShareToInstagram":
                ShareTo();
                break;
            case "ShareToTwitter":
                inputShareText.text = Aplikacija.Instance.rateUrlGooglePlay;
                break;
            default:
                break;
        }
       
    }

    public void ShareTo()
    {
        switch (functionShare)
        {
            case "ShareToFacebook":
                facebookManager.SharePost(inputShareText.text);
                break;
            case "ShareToInstagram":
            case "ShareToTwitter":
                // The target name is also the Java method called on the current Android activity,
                // with the PNG path and the text as arguments, so that activity must define it.
                using (AndroidJavaClass sharingJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject sharingJavaObj = sharingJava.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        sharingJavaObj.Call(functionShare, GlobalVariables.GetDataPath() + "/ShareScreenShoot.png", inputShareText.text);
                    }
                }
                break;
            default:
                break;
        }

        Debug.Log("ShareTo: " + functionShare);
        Debug.Log("ShareText: " + inputShareText.text);
    }
}

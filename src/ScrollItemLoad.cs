/*
 * One entry in the saved-design list, holding a SaveItem. Load asks SaveManager to load the
 * design, while Delete only records the entry in GlobalVariables.scrollLoadForDelete;
 * DeleteItemData later removes the files and the entry. ScrollLoad calls RefreshItem to load a
 * thumbnail through DownloadImage and ClearItemTexture to release it. GlobalVariables.semafor
 * counts running downloads across all entries, and holdsSemafor tracks whether this one holds a
 * place.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ScrollItemLoad : ScrollItem<SaveItem>
{
    private GameObject loading;

    private bool isDirty;
    private bool holdsSemafor;
    private Texture2D tex;

    public new void Start()
    {
        loading = transform.Find("Images").Find("Loading").gameObject;

        // The button field ends up referring to the Delete button, because it is reassigned after
        // the Load button is set up.
        button = transform.Find("Load").GetComponent<Button>();
        ButtonSetup(button);

        button = transform.Find("Delete").GetComponent<Button>();
        button.onClick.AddListener(OnDelete);
    }

    public override void OnClick()
    {
        Debug.Log("Klikno na Load " + data.indexName);
        Aplikacija.Instance.gameObject.GetComponent<SaveManager>().LoadDesign(data);
    }

    public override void SetData(object objData)
    {
        Debug.Log("SetDataLoadSave");
        data = (SaveItem)objData;

        Debug.Log(data);

        // SetData arrives by SendMessage right after AddComponent, before Unity calls Start, so
        // Start is run here to find the buttons and the loading object early.
        if (button == null)
        {
            Start();
        }
    }

    public override void OnLanguageChange()
    {
        // The label's font is replaced by what LanguageManager.GetFont returns for the current
        // one.
        Text text = transform.Find("Load").Find("Text").GetComponent<Text>();
        Font font = text.font;
        text.text = LanguageManager.loadItem;
        text.font = LanguageManager.Instance.GetFont(font);
    }

    private void OnDelete()
    {
        Debug.Log("Button OnDelete!");

        GlobalVariables.scrollLoadForDelete = this;
    }

    public void DeleteItemData()
    {
        // For indexName 3 this deletes thumbScreenShoot3.png and SakaSave3.xml. It also deletes
        // TexCrtanje1_3.png to TexCrtanje5_3.png and TexMaskaSljokice1_3.png to
        // TexMaskaSljokice5_3.png. A missing file is only logged.
        string filePath = GlobalVariables.GetDataPath() + "/thumbScreenShoot" + data.indexName.ToString() + ".png";

        if (File.Exists(filePath))
        {
            File.Delete(filePath);
            Debug.Log("Delete file at : " + filePath);
        }
        else
        {
            Debug.Log("Nepostoji file at : " + filePath);
        }

        filePath = GlobalVariables.GetDataPath() + "/Save/XML/SakaSave" + data.indexName.ToString() + ".xml";
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
            Debug.Log("Delete file at : " + filePath);
        }
        else
        {
            Debug.Log("Nepostoji file at : " + filePath);
        }

        for (int i = 1; i <= 5; i++)
        {
            filePath = GlobalVariables.GetDataPath() + "/Save/Textures/TexCrtanje" + i.ToString() + "_" + data.indexName.ToString() + ".png";

            if (File.Exists(filePath))
            {
                File.Delete(filePath);
                Debug.Log("Delete file at : " + filePath);
            }
            else
            {
                Debug.Log("Nepostoji file at : " + filePath);
            }

            filePath = GlobalVariables.GetDataPath() + "/Save/Textures/TexMaskaSljokice" + i.ToString() + "_" + data.indexName.ToString() + ".png";

            if (File.Exists(filePath))
            {
                File.Delete(filePath);
                Debug.Log("Delete file at : " + filePath);
            }
            else
            {
                Debug.Log("Nepostoji file at : " + filePath);
            }
        }

        Parser.DeleteSaveItemXML(data);
        // The parent must be read before clearItem, which detaches this entry and sets data to
        // null.
        ScrollLoad script = transform.parent.GetComponent<ScrollLoad>();
        script.Invoke("OnScrolling", 0.5f);

        clearItem();
    }

    public void RefreshItem()
    {
        // Unity's == treats a destroyed texture as null, so an entry released by ClearItemTexture
        // loads its thumbnail again here.
        if (tex == null)
        {
            string filePath = GlobalVariables.GetDataPath() + "/thumbScreenShoot" + data.indexName.ToString() + ".png";
            StartCoroutine("DownloadImage", filePath);
        }
    }

    /// <summary>
    /// Keeps the entry but frees its texture. ScrollLoad calls this for entries outside the visible
    /// window.
    /// </summary>
    public void ClearItemTexture()
    {
        gameObject.transform.Find("Images").Find("Image").GetComponent<Image>().sprite = null;
        gameObject.transform.Find("Images").Find("Image").GetComponent<Image>().color = Color.black;
        Destroy(tex);
    }

    /// <summary>
    /// Detaching takes the entry out of the parent's children at once, before the deferred Destroy,
    /// so later scroll passes no longer count it.
    /// </summary>
    public void clearItem()
    {
        isDirty = true; // Set download canceler
        data = null;
        transform.parent = null;
        // A stopped DownloadImage gives back its place in semafor here.
        if (holdsSemafor)
            GlobalVariables.semafor--;
        StopAllCoroutines();
        Destroy(tex);
        Destroy(gameObject);
    }

    public void StartLoadingAnimation()
    {
        loading.SetActive(true);
        loading.GetComponent<Animation>().Play("Loading0-360");
    }

    public void StopLoadingAnimation()
    {
        loading.GetComponent<Animation>().Stop("Loading0-360");
        loading.SetActive(false);
        // Every exit of DownloadImage ends here, after giving back its place in semafor.
        holdsSemafor = false;
    }

    /// <summary>
    /// Every exit that has raised semafor lowers it again, and every exit ends in
    /// StopLoadingAnimation.
    /// </summary>
    private IEnumerator DownloadImage(string urlThumb)
    {
        StartLoadingAnimation();
        yield return new WaitForEndOfFrame();

        // Waits while more than semaforLimit downloads hold a place. The check and the increment
        // have no yield between them, so with a limit of 2 at most three run and a fourth waits
        // until semafor drops to 2. The entry gives up if its data now maps to another thumbnail
        // path.
        while (GlobalVariables.semafor > GlobalVariables.semaforLimit)
        {

            string filePath = GlobalVariables.GetDataPath() + "/thumbScreenShoot" + data.indexName.ToString() + ".png";
            if (urlThumb != filePath)
            {
                StopLoadingAnimation();
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        GlobalVariables.semafor++;
        holdsSemafor = true;

        // isDirty is reset only once a place is taken, so only a clearItem during the load itself
        // cancels it.
        isDirty = false;

        if (urlThumb.Contains("://"))
        {
            WWW www = new WWW(urlThumb);
            yield return www;

            if (www.error != null)
            {
                Debug.Log("--------------------------- " + www.error);
                www.Dispose();
                GlobalVariables.semafor--;

                StopLoadingAnimation();
                yield break;
            }

            if (isDirty)
            {
                Debug.Log("1. Thumb is dirty!!!");
                GlobalVariables.semafor--;

                StopLoadingAnimation();
                yield break;
            }

            tex = www.textureNonReadable;


            www.Dispose();
        }
        else
        {
            WWW www = new WWW("file://" + urlThumb);
            yield return www;

            if (www.error != null)
            {
                Debug.Log("--------------------------- " + www.error);
                www.Dispose();
                GlobalVariables.semafor--;

                StopLoadingAnimation();
                yield break;
            }

            tex = www.textureNonReadable;


            www.Dispose();
        }

        yield return new WaitForEndOfFrame();

        // Checked again after the extra frame, in case the entry was cleared while the texture
        // arrived.
        if (isDirty)
        {
            Debug.Log("Thumb is dirty!!!");
            GlobalVariables.semafor--;

            StopLoadingAnimation();
            yield break;
        }

        if (tex != null)
        {
            // Crops the centre square of a landscape thumbnail. For 1280x720, x = (1280-720)/2 =
            // 280, giving a 720x720 rect. The division is integer.
            Sprite sprite = Sprite.Create(tex, new Rect((tex.width - tex.height) / 2, 0, tex.height, tex.height), new Vector2(0, 0));
            gameObject.transform.Find("Images").Find("Image").GetComponent<Image>().sprite = sprite;
            gameObject.transform.Find("Images").Find("Image").GetComponent<Image>().color = Color.white;
        }

        yield return new WaitForEndOfFrame();
        GlobalVariables.semafor--;

        StopLoadingAnimation();
    }

    /// <summary>
    /// Left empty because Scroll's refreshPrice pass sends this message to every item.
    /// </summary>
    public override void RefreshUnlockItemData()
    {
        
    }
}

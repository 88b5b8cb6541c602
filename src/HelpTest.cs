/*
 * Static helpers: clear PlayerPrefs, save a screenshot, attach a component to UI controls, and
 * create or remove empty RectTransform holders named NativeAdsHolder and NativeAdsMasterHolder
 * under fixed paths below "Canvas". AddHolders and RemoveHolders pair up only through these object
 * names and paths, so a rename must be made in both. A menu path that is absent is logged by
 * AddHolders and skipped, while RemoveHolders skips it silently.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;



public  class HelpTest : MonoBehaviour
{

    public int experience;

    public static void ResetPlayerPrefs()
    {
        Debug.Log("ResetPlayerPrefs");
        // Save writes the deletion out at once instead of waiting for the app to quit.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public static void UnlockAll()
    {
        Debug.Log("!!!Unlock All!!!");
    }

    public static void DailyRewardAllFinished()
    {
        Debug.Log("!!! DailyRewardsAll !!!");
    }

    public static void SaveScreenShoot()
    {
        // The folder sits under Application.dataPath and is created on first use.
        string dirName = Application.dataPath + "/DataSave";
        if (!Directory.Exists(dirName))
        {
            Directory.CreateDirectory(dirName);
        }

        // Date and time parts are not zero-padded, so 5 minutes gives "_5_" and not "_05_". Two
        // captures in the same second get the same name.
        string scrName = Application.dataPath + "/DataSave/scr_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + ".png";
        Application.CaptureScreenshot(scrName); //update screenshoot
        Debug.Log("--- TakeScreenShot : " + scrName);
    }



    /// <summary>
    /// Same recursive walk as HelpScript.AddScirptToGuiELements. A second call adds another copy of
    /// the component to each control.
    /// </summary>
    public static void AddScirptToGuiELements(GameObject root)
    {
        foreach (Transform child in root.transform)
        {
            GameObject childGO = child.gameObject;
            if (childGO.transform.GetComponent<UnityEngine.UI.Button>() != null
                || childGO.transform.GetComponent<UnityEngine.UI.Slider>() != null
                || childGO.transform.GetComponent<UnityEngine.UI.ScrollRect>() != null
                || childGO.transform.GetComponent<UnityEngine.UI.Scrollbar>() != null)//neka "lista elemenata"
            {
                childGO.AddComponent<ScrollBarDisableRotOfModel>();
            }
            AddScirptToGuiELements(childGO);
        }
    }


    public static void AddHolders()
    {
        Transform canvasGO = GameObject.Find("Canvas").transform;

        // The master holder is centred on Canvas and moved 1000 units down. A holder for scroll
        // items sits at its centre.
        GameObject maserHolderGO = new GameObject("NativeAdsMasterHolder", typeof(RectTransform));
        maserHolderGO.transform.SetParent(canvasGO);
        maserHolderGO.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        maserHolderGO.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        maserHolderGO.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        maserHolderGO.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        maserHolderGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -1000f);
        // Setting localPosition after anchoredPosition keeps the computed x and y and forces z to
        // 0.
        maserHolderGO.GetComponent<RectTransform>().localPosition = new Vector3(maserHolderGO.GetComponent<RectTransform>().localPosition.x, maserHolderGO.GetComponent<RectTransform>().localPosition.y, 0
            );

        GameObject scrollHolderGO = new GameObject("NativeAdsScrollHolder", typeof(RectTransform));
        scrollHolderGO.transform.SetParent(maserHolderGO.transform);
        scrollHolderGO.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        scrollHolderGO.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        scrollHolderGO.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        scrollHolderGO.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        scrollHolderGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        scrollHolderGO.GetComponent<RectTransform>().localPosition = new Vector3(scrollHolderGO.GetComponent<RectTransform>().localPosition.x, scrollHolderGO.GetComponent<RectTransform>().localPosition.y, 0);


        GameObject go = null;
        // Each menu found gets its own holder with a scale and position for that menu. The three
        // menus after MainMenu/Play anchor the holder to their bottom centre.
        Transform parTemp = CheckParent(canvasGO,"MainMenu/Play");
        if (parTemp != null)
        {
            go = new GameObject("NativeAdsHolder", typeof(RectTransform));
            go.transform.SetParent(parTemp);
            go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            go.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            go.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            go.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -294f);
            go.GetComponent<RectTransform>().localPosition = new Vector3(go.GetComponent<RectTransform>().localPosition.x, go.GetComponent<RectTransform>().localPosition.y, 0);
        }

        // Each call creates new objects, so running AddHolders twice leaves duplicate holders
        // under each parent.
        parTemp = CheckParent(canvasGO, "FaceCustomMenu");
        if (parTemp != null)
        {
            go = new GameObject("NativeAdsHolder", typeof(RectTransform));
            go.transform.SetParent(parTemp);
            go.GetComponent<RectTransform>().localScale = new Vector3(0.7f, 0.7f, 0.7f);
            go.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);
            go.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);
            go.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0f);
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 50f);
            go.GetComponent<RectTransform>().localPosition = new Vector3(go.GetComponent<RectTransform>().localPosition.x, go.GetComponent<RectTransform>().localPosition.y, 0);
        }

        parTemp = CheckParent(canvasGO, "PiercingTattoMenu");
        if (parTemp != null)
        {
            go = new GameObject("NativeAdsHolder", typeof(RectTransform));
            go.transform.SetParent(parTemp);
            go.GetComponent<RectTransform>().localScale = new Vector3(0.56f, 0.56f, 0.56f);
            go.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);
            go.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);
            go.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0f);
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 32f);
            go.GetComponent<RectTransform>().localPosition = new Vector3(go.GetComponent<RectTransform>().localPosition.x, go.GetComponent<RectTransform>().localPosition.y, 0);
        }


        parTemp = CheckParent(canvasGO, "ShareMenu");
        if (parTemp != null)
        {
            go = new GameObject("NativeAdsHolder", typeof(RectTransform));
            go.transform.SetParent(parTemp);
            go.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            go.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);
            go.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);
            go.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0f);
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(-20, 120f);
            go.GetComponent<RectTransform>().localPosition = new Vector3(go.GetComponent<RectTransform>().localPosition.x, go.GetComponent<RectTransform>().localPosition.y, 0);
        }

    }


    /// <summary>
    /// Returns the child at a slash-separated path under root, or logs an error and returns null so
    /// the caller skips that menu.
    /// </summary>
    static Transform CheckParent(Transform root, string path)
    {
        Transform transTemp = root.Find(path);
        if (transTemp != null )
        {
            return transTemp;
        }
        else
        {
            Debug.LogError("Nepostoji putanja: "+ path);
            return null;
        }
    }


    /// <summary>
    /// Destroying the master holder also removes the scroll holder inside it. Transform.Find
    /// returns only the first match, so each call removes one holder per path.
    /// </summary>
    public static void RemoveHolders()
    {
        Transform root = GameObject.Find("Canvas").transform;
        DestroyHolder(root, "NativeAdsMasterHolder");
        DestroyHolder(root, "MainMenu/Play/NativeAdsHolder");
        DestroyHolder(root, "FaceCustomMenu/NativeAdsHolder");
        DestroyHolder(root, "PiercingTattoMenu/NativeAdsHolder");
        DestroyHolder(root, "ShareMenu/NativeAdsHolder");
    }

    /// <summary>
    /// The holder is detached from its parent first and then destroyed at once with
    /// DestroyImmediate. A path that is not found is ignored without a log.
    /// </summary>
    static void DestroyHolder(Transform root, string path)
    {
        Transform transTemp = root.Find(path);
        if (transTemp != null)
        {
            transTemp.SetParent(null);
            DestroyImmediate(transTemp.gameObject);
        }
    }
}

/*
 * Manages native ad views in the UI: two cover ads that move between menu holders and an
 * off-screen holder, and a pool of small ads that are inserted into scroll lists. Awake looks up
 * the holders, Start creates both covers and begins filling the pool, and ShowMenu decides where
 * each cover goes. Ads are matched to their role by GameObject name, so the names set here
 * (NativeAdCover, NativeAdCover2, NativeAd_N) drive later branching. Removed items are destroyed
 * after a short delay and the pool is refilled in the background.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NativeManager : MonoBehaviour {

    #region Constant
    /// <summary>
    /// Seconds LoadPoolBackground waits after creating each pooled ad, so a full pool of five takes
    /// about a minute to build.
    /// </summary>
    public static float loadTime = 15f;
    public static float refreshTime = 45f;
    #endregion

    #region Veriable
    private Transform outScreenParent;
    public Transform scrollParent;

    public Transform currentParent;
    public Transform currentParent2;
    private Transform mainMenuHolder;
    private Transform faceCustomMenuHolder;
    private Transform shareMenuHolder;
    private Transform piercingTattoMenuHolder;

    bool isNativeAdLoaded = true;
    int poolSize = 5;

    public NativeAdTest nativeCoverScena1;
    public NativeAdTest nativeCoverScena2;

    public NativeAdTest nativeCoverPrefab;
    public NativeAdTest nativeCoverPrefab2;
    public NativeAdTest nativeIconPrefab;

    public List<GameObject> listScrollIems;

    /// <summary>
    /// The single item waiting for delayed destruction by DestroyItemScroll; a newer removal
    /// replaces it.
    /// </summary>
    GameObject itemToDestroy;
    #endregion

    #region Awake Start Update

    void Awake()
    {
        // Each path must exist when Awake runs, because .transform is read straight from the Find
        // result, which is null for a missing object.
        outScreenParent = GameObject.Find("Canvas/NativeAdsMasterHolder").transform;
        scrollParent = GameObject.Find("Canvas/NativeAdsMasterHolder/NativeAdsScrollHolder").transform;

        mainMenuHolder = GameObject.Find("Canvas/MainMenu/Play/NativeAdsHolder").transform;
        faceCustomMenuHolder = GameObject.Find("Canvas/FaceCustomMenu/NativeAdsHolder").transform;
        shareMenuHolder = GameObject.Find("Canvas/ShareMenu/NativeAdsHolder").transform;
        piercingTattoMenuHolder = GameObject.Find("Canvas/PiercingTattoMenu/NativeAdsHolder").transform;

    }

    // Use this for initialization
    void Start() {
        currentParent = mainMenuHolder;
        currentParent2 = outScreenParent;
        // Covers are created first; the pool starts 0.6 s later through Invoke, which calls
        // LoadPool by name.
        LoadCover1();
        LoadCover2();
        Invoke("LoadPool", 0.6f);
    }
    #endregion

    #region Cover1

    void LoadCover1()
    {
        GameObject newNative = Instantiate(nativeCoverPrefab.gameObject, nativeCoverPrefab.transform.position, nativeCoverPrefab.transform.rotation);
        newNative.name = "NativeAdCover";
        nativeCoverScena1 = newNative.GetComponent<NativeAdTest>();
        LoadCover(nativeCoverScena1, newNative);
    }

    #endregion

    #region Cover2
    void LoadCover2()
    {
        GameObject newNative = Instantiate(nativeCoverPrefab2.gameObject, nativeCoverPrefab2.transform.position, nativeCoverPrefab2.transform.rotation);
        newNative.name = "NativeAdCover2";
        nativeCoverScena2 = newNative.GetComponent<NativeAdTest>();
        LoadCover(nativeCoverScena2, newNative);

    }

    #endregion

    #region Cover Functions

    void LoadCover(NativeAdTest nativeCoverScena, GameObject newNative )
    {
        nativeCoverScena.transform.SetParent(outScreenParent);
        nativeCoverScena.transform.localPosition = new Vector3(0, 0, 0);
        nativeCoverScena.transform.localScale = nativeCoverPrefab.transform.GetChild(0).localScale;
        nativeCoverScena.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// Rebuilds a cover: the name picks which cover to recreate 1.1 s later, then the current one
    /// is detached and destroyed at once. Any name other than NativeAdCover rebuilds cover 2.
    /// </summary>
    public void ClearLoadCover(NativeAdTest nativeCoverScena)
    {
        if (nativeCoverScena != null)
        {
            if (nativeCoverScena.name == "NativeAdCover")
            {
                Invoke("LoadCover1", 1.1f);
            }
            else
            {
                Invoke("LoadCover2", 1.1f);
            }
            nativeCoverScena.transform.parent = null;
            DestroyImmediate(nativeCoverScena.gameObject);
        }
    }
    #endregion

    #region ScrollFunctions

    /// <summary>
    /// Spreads pooled ads through a scroll list, one after every numCount existing items, so
    /// numCount must be above zero. count tracks the real sibling position including ads already
    /// inserted. With numCount 3 and seven children, i reaches 3 when count is 4, so the first ad
    /// goes to sibling index 4 as NativeAd_4 and count jumps to 5. iMax is read once, so inserted
    /// ads don't lengthen the loop.
    /// </summary>
    public void AddToScrollUI(GameObject scroll, int numCount)
    {
        Debug.Log("AddToScrollUI(GameObject scroll, int numCount)");
        if (scroll != null && scroll.transform.childCount > 0 && isNativeAdLoaded)
        {
            int count = 0;
            for (int i = 0, iMax = scroll.transform.childCount; i < iMax; i++)
            {
                count++;
                if (i%numCount == 0 && i!=0)
                {
                    foreach (GameObject tempNative in listScrollIems)
                    {

                        NativeAdTest tempNat = tempNative.GetComponent<NativeAdTest>();
                        // Only ads that have loaded, are not dirty and still sit in the pool
                        // holder are used; the parent-name check stops an ad already placed in a
                        // list from being moved again.
                        if (tempNat.isLoaded && !tempNat.isDirty && tempNative.transform.parent.name == "NativeAdsScrollHolder")
                        {
                            tempNative.transform.SetParent(scroll.transform);
                            tempNative.transform.localScale = scroll.transform.GetChild(0).localScale;
                            tempNative.name = "NativeAd_" + count.ToString();
                            tempNative.transform.SetSiblingIndex(count);
                            count++;
                            tempNat.ParentChange();
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stopping by name first keeps at most one filling coroutine running, since LoadPool is also
    /// invoked after every removal.
    /// </summary>
    public void LoadPool()
    {
        if (listScrollIems == null)
        {
            listScrollIems = new List<GameObject>();
        }
        StopCoroutine("LoadPoolBackground");
        StartCoroutine("LoadPoolBackground");
    }

    IEnumerator LoadPoolBackground()
    {
        // Starts from the current count so only the missing slots are filled.
        for (int i = listScrollIems.Count; i < poolSize; i++)
        {
            if (listScrollIems.Count >= poolSize)
            {
                yield break;
            }

            GameObject tempNativeAd = Instantiate(nativeIconPrefab.gameObject, nativeCoverPrefab.transform.position, nativeCoverPrefab.transform.rotation);
            tempNativeAd.transform.SetParent(scrollParent);
            tempNativeAd.transform.localScale = scrollParent.localScale;
            tempNativeAd.transform.localPosition = new Vector3(0, 0, 0);
            tempNativeAd.name = "NativeAd";            
            listScrollIems.Add(tempNativeAd);
            yield return new WaitForSeconds(NativeManager.loadTime);
        }
        yield return null;
    }

    /// <summary>
    /// Returns every pooled ad to the pool holder, keeping z, so they pass the parent-name check in
    /// AddToScrollUI and RemoveItemScroll again.
    /// </summary>
    public void ScrollClearItem()
    {
        foreach (GameObject tempNativeAd in listScrollIems)
        {
            tempNativeAd.transform.SetParent(scrollParent);
            tempNativeAd.transform.localPosition = new Vector3(0, 0, tempNativeAd.transform.localPosition.z);
        }
    }

        
    /// <summary>
    /// Removes an ad and fills its slot with another pooled ad. The index comes from the name
    /// suffix: NativeAd_4 or cNativeAd_4 yields 4, and the replacement takes sibling index 4 in the
    /// same parent. A bare NativeAd has no suffix, so it is only removed. It leaves the list before
    /// the search, so it can't be picked as its own replacement.
    /// </summary>
    public void RemoveItemScroll(GameObject nativeItem)
    {
        Debug.Log("RemoveItemScroll");
        if(nativeItem != null)
        {
            string[] nimber = nativeItem.name.Split('_');
            // Captured before detaching, since the replacement goes into this parent.
            Transform clearParent =  nativeItem.transform.parent;
            listScrollIems.Remove(nativeItem);
            nativeItem.transform.SetParent(null);
            nativeItem.transform.localPosition = new Vector3(0, 0, nativeItem.transform.localPosition.z);
            // Only one pending item is kept, so one still pending is destroyed now.
            DestroyItemScroll();
            itemToDestroy = nativeItem;
            // Destruction is deferred 0.1 s and the pool is refilled 1.1 s later, both called by
            // name through Invoke.
            Invoke("DestroyItemScroll", 0.1f);
            Invoke("LoadPool", 1.1f);
            int indexItem = -1;
            if (nimber.Length > 1)
            {
                indexItem = int.Parse(nimber[1]);
            }
            else
            {
                return;
            }

            foreach (GameObject tempNative in listScrollIems)
            {

                NativeAdTest tempNat = tempNative.GetComponent<NativeAdTest>();
                if (tempNat.isLoaded && !tempNat.isDirty && tempNative.transform.parent.name == "NativeAdsScrollHolder")
                {
                    
                    tempNative.transform.SetParent(clearParent);
                    tempNative.transform.localScale = clearParent.GetChild(0).localScale;
                    tempNative.name = "cNativeAd_" + indexItem.ToString();
                    tempNative.transform.SetSiblingIndex(indexItem);
                    tempNat.ParentChange();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same removal and refill as RemoveItemScroll, without placing a replacement.
    /// </summary>
    public void RemoveItemScrollFromPool(GameObject nativeItem)
    {
        Debug.Log("RemoveItemScroll");

        if (nativeItem != null)
        {
            listScrollIems.Remove(nativeItem);
            nativeItem.transform.SetParent(null);
            nativeItem.transform.localPosition = new Vector3(0, 0, nativeItem.transform.localPosition.z);
            DestroyItemScroll();
            itemToDestroy = nativeItem;
            Invoke("DestroyItemScroll", 0.1f);
            Invoke("LoadPool", 1.1f);
        }
    }

    void DestroyItemScroll()
    {
        if (itemToDestroy != null)
        {
            DestroyImmediate(itemToDestroy);
        }
    }

    #endregion

    /// <summary>
    /// Moves a loaded cover into the holder chosen by ShowMenu: NativeAdCover into currentParent,
    /// NativeAdCover2 into currentParent2, then resets it to the holder's origin with no rotation
    /// and unit scale. Other names are ignored; a null or unloaded cover is only logged.
    /// </summary>
    public void LoadedNative(NativeAdTest nativeAd)
    {

        if (nativeAd != null && nativeAd.GetComponent<NativeAdTest>().isLoaded)
        { 
            if (nativeAd.name == "NativeAdCover" || nativeAd.name == "NativeAdCover2")
            {
                if (nativeAd.name == "NativeAdCover")
                {
                    nativeAd.transform.SetParent(currentParent);
                }
                else
                {
                    nativeAd.transform.SetParent(currentParent2);
                }
                nativeAd.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                nativeAd.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                nativeAd.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
        }
        else
        {
            Debug.Log("Reklama nije ucitana !!!");
        }
        
    }

    /// <summary>
    /// Parks both covers off-screen, then picks the holders for the menu and shows one cover: cover
    /// 1 for MainMenu and FaceCustomMenu, cover 2 for PiercingTattoMenu and ShareMenu, with the
    /// other cover's holder set to the off-screen one. An unknown mode leaves both covers parked
    /// and the holders unchanged.
    /// </summary>
    public void ShowMenu(string mode)
    {

        if (nativeCoverScena1 != null)
        {
            nativeCoverScena1.transform.SetParent(outScreenParent);
            nativeCoverScena1.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
        if (nativeCoverScena2 != null)
        {
            nativeCoverScena2.transform.SetParent(outScreenParent);
            nativeCoverScena2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }


        switch (mode) {
            case "MainMenu":
                currentParent = mainMenuHolder;
                currentParent2 = outScreenParent;
                LoadedNative(nativeCoverScena1);
                break;
            case "FaceCustomMenu":
                currentParent = faceCustomMenuHolder;
                currentParent2 = outScreenParent;
                LoadedNative(nativeCoverScena1);
                break;
            case "PiercingTattoMenu":
                currentParent = outScreenParent;
                currentParent2 = piercingTattoMenuHolder;
                LoadedNative(nativeCoverScena2);
                break;
            case "ShareMenu":
                currentParent = outScreenParent;
                currentParent2 = shareMenuHolder;
                LoadedNative(nativeCoverScena2);
                break;
        }
    }

    /// <summary>
    /// Shows or hides the face-custom holder; on show it calls MenuManager.PlayStopSingleAnimaton
    /// on the holder's Animator, and 0.5 s later PlayAnimation calls PlayOpenSingleAnimaton. A
    /// Canvas object with a MenuManager must exist.
    /// </summary>
    public void ShowFaceCustomMenuHolder(bool flag)
    {
        faceCustomMenuHolder.gameObject.SetActive(flag);
        if (flag)
        {
            MenuManager menuManager = GameObject.Find("Canvas").GetComponent<MenuManager>();
            menuManager.PlayStopSingleAnimaton(faceCustomMenuHolder.GetComponent<Animator>());
            Invoke("PlayAnimation", 0.5f);
        }
    }

    public void PlayAnimation()
    {
        MenuManager menuManager = GameObject.Find("Canvas").GetComponent<MenuManager>();
        menuManager.PlayOpenSingleAnimaton(faceCustomMenuHolder.GetComponent<Animator>());
    }

}

/*
 * Manages a list of item buttons cloned from a hidden template child named ButtonEmpty. Callers
 * fill it with AddList, which clears old items, adds one clone per data object with a named
 * component, and raises flags that LateUpdate turns into per-item messages once a frame. Scrolling
 * the parent ScrollRect only sets a flag, so several value changes in one frame lead to one scroll
 * pass. While onClear is set, those passes do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class Scroll : MonoBehaviour
{
    protected GameObject buttonEmpty;
    public bool refreshLaguage;
    public bool refreshPrice;
    protected bool onClear;
    private bool inScrollFunction;
    private bool isCalled;

    /// <summary>
    /// Requires a child named ButtonEmpty and a ScrollRect on the parent, and throws here if either
    /// is missing.
    /// </summary>
    public void Awake()
    {
        buttonEmpty = transform.Find("ButtonEmpty").gameObject;
        buttonEmpty.SetActive(false);

        // Add a listener to the outer scrollrect
        this.transform.parent.GetComponent<ScrollRect>().onValueChanged.AddListener((Vector2 a) => { this.OnScrolling(); });
    }

    private void LateUpdate()
    {
        // SendMessage goes to every child except the template, so every item component must define
        // OnLanguageChange and RefreshUnlockItemData.
        if (refreshLaguage)
        {
            refreshLaguage = false;
            foreach (Transform child in transform)
            {
                if (child.name != "ButtonEmpty")
                {
                    child.SendMessage("OnLanguageChange");
                }
            }
        }

        if (isCalled)
        {
            isCalled = false;
            ScrollingFromUpdate();
        }

        if (refreshPrice)
        {
            refreshPrice = false;
            foreach (Transform child in transform)
            {
                if (child.name != "ButtonEmpty")
                {
                    child.SendMessage("RefreshUnlockItemData");
                }
            }
        }
       
    }

    public void ClearScroll()
    {
        for (int i = 0; inScrollFunction && i < 1000; i++)
        {
        }

        // Unload native ads related to this scroll
        GameObject.Find("Canvas").GetComponent<NativeManager>().ScrollClearItem();

        // Destroy is deferred to the end of the frame, so removed items still count in childCount
        // until then.
        foreach (Transform child in transform)
        {
            if (child.name != "ButtonEmpty")
            {
                Debug.Log("DestroyItem");
                GameObject.Destroy(child.gameObject);
            }
        }
    }

    private void ClearFlag()
    {
        Debug.Log("ClearFlag");
        onClear = false;
        OnScrolling();
    }

    /// <summary>
    /// The clone starts at the template's world position and rotation, and the parent setter keeps
    /// that world pose. The local scale is copied afterwards to match the template.
    /// </summary>
    public GameObject AddButton()
    {
        GameObject go = Instantiate(buttonEmpty, buttonEmpty.transform.position, buttonEmpty.transform.rotation);
        go.SetActive(true);
        go.transform.parent = transform;
        go.transform.localScale = buttonEmpty.transform.localScale;
        return go;
    }

    /// <summary>
    /// componentName is resolved with Type.GetType, so it must be a type name that call can find.
    /// The new component gets data through a SendMessage to SetData.
    /// </summary>
    public void AddButton(string componentName, object data)
    {
        GameObject go = AddButton();
        go.AddComponent(System.Type.GetType(componentName));
        go.GetComponent(System.Type.GetType(componentName)).SendMessage("SetData", data);
    }

    public void Test(int num)
    {
        ClearScroll();

        for (int i = 0; i < num; i++)
        {
            AddButton();
        }
    }

    /// <summary>
    /// onClear stays set until ClearFlag runs two seconds later, and ClearFlag then requests one
    /// scroll pass. Raising refreshLaguage makes the next LateUpdate set each new item's text.
    /// </summary>
    public void AddList(string name, List<object> listItems)
    {
        onClear = true;
        ClearScroll();

        foreach (var item in listItems)
        {
            AddButton(name, item);
        }

        Invoke("ClearFlag", 2);

        refreshLaguage = true;
    }

    public void OnScrolling()
    {
        isCalled = true;
    }

    /// <summary>
    /// Does nothing while onClear is set. A horizontal scrollbar is read in preference to a
    /// vertical one.
    /// </summary>
    private void ScrollingFromUpdate()
    {
        if (onClear)
        {
            return;
        }

        float childNumber = transform.childCount - 1;

        float sizeScroll = 0;
        float position = 0;
        if (transform.parent.GetComponent<ScrollRect>().horizontalScrollbar != null)
        {
            sizeScroll = transform.parent.GetComponent<ScrollRect>().horizontalScrollbar.size;
            position = transform.parent.GetComponent<ScrollRect>().horizontalScrollbar.value;
        }
        else if (transform.parent.GetComponent<ScrollRect>().verticalScrollbar != null)
        {
            sizeScroll = transform.parent.GetComponent<ScrollRect>().verticalScrollbar.size;
            position = transform.parent.GetComponent<ScrollRect>().verticalScrollbar.value;
        }
        else
        {
            Debug.LogError("Nemas prikacen ni jedan scrollbar");
        }

        float startPosition = (1 - position) * childNumber - sizeScroll * childNumber;
        float endPosition = (1 - position) * childNumber + sizeScroll * childNumber + 1;
        inScrollFunction = true;

        inScrollFunction = false;
    }
}

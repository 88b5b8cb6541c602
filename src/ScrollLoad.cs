/*
 * Scroll for saved designs, built from Parser.listSaveItem as ScrollItemLoad entries. Each
 * OnScrolling loads thumbnails near the visible part of the vertical scrollbar and frees the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class ScrollLoad : Scroll
{
    public void OpenScroll()
    {
        List<object> listItems = Parser.listSaveItem;
        AddList("ScrollItemLoad", listItems);
        // AddList leaves onClear set for two seconds. Clearing it here lets the OnScrolling
        // invoked 0.1 s later do its work.
        onClear = false; // moze i u invokovanju
        Invoke("OnScrolling", 0.1f);
    }

    /// <summary>
    /// Hides rather than overrides the base ClearScroll, so it runs only through a ScrollLoad
    /// reference. It keeps the entries and frees only their textures.
    /// </summary>
    new public void ClearScroll()
    {
        onClear = true;
        foreach (Transform child in transform)
        {
            if (child.name != "ButtonEmpty")
            {
                Debug.Log("DestroyItem");
                child.GetComponent<ScrollItemLoad>().ClearItemTexture();
            }
        }
    }

    new public void OnScrolling()
    {
        if (onClear)
        {
            return;
        }

        float childNumber = transform.childCount - 1;

        float sizeScroll = 0;
        float position = 0;

        sizeScroll = transform.parent.GetComponent<ScrollRect>().verticalScrollbar.size;
        position = transform.parent.GetComponent<ScrollRect>().verticalScrollbar.value;

        // Example with 20 entries and size 0.25: at value 1 (top), start = -5 and end = 6, so
        // entries 1 to 6 load. At value 0, start = 15 and end = 26, so entries 15 to 20 load.
        float startPosition = (1 - position) * childNumber - sizeScroll * childNumber;
        float endPosition = (1 - position) * childNumber + sizeScroll * childNumber + 1;

        int j = 0;
        foreach (Transform child in transform)
        {
            if (onClear)
            {
                return;
            }

            if (child.name != "ButtonEmpty")
            {
                j++;
                if (j >= startPosition && j <= endPosition)
                    child.GetComponent<ScrollItemLoad>().RefreshItem();
                else
                    child.GetComponent<ScrollItemLoad>().ClearItemTexture();
            }

        }

    }
}

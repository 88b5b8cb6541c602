/*
 * In Awake it walks the whole hierarchy under the active "Canvas" object and gives every Button
 * two extra click listeners: a click sound and an ad request keyed by the button's tag. Other
 * public helpers, using the same recursive walk, attach a component to UI controls or rewrite
 * button tags.
 */
using UnityEngine;

public class HelpScript : MonoBehaviour
{

	// Use this for initialization
	void Awake ()
    {
        AddClickListenerToButtons(GameObject.Find("Canvas"));
    }

    /// <summary>
    /// Recurses through all descendants, inactive ones included. AddComponent always adds, so
    /// calling this twice gives a control two copies of the component.
    /// </summary>
    public void AddScirptToGuiELements(GameObject root)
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

    /// <summary>
    /// The listeners are added on top of those set in the Inspector and run after them, in the
    /// order added: the sound first, then the ad.
    /// </summary>
    public void AddClickListenerToButtons(GameObject root)
    {
        foreach (Transform child in root.transform)
        {
            GameObject childGO = child.gameObject;
            UnityEngine.UI.Button btnTemp = childGO.GetComponent<UnityEngine.UI.Button>();
            if (btnTemp != null)
            {
                btnTemp.onClick.AddListener(() => { ClickSound(); });
                // The lambda captures this button, and its tag is read when the click happens, so
                // later tag edits are respected.
                btnTemp.onClick.AddListener(() => { OpaliReklamu(btnTemp); });
            }
            AddClickListenerToButtons(childGO);
        }
    }

    void ClickSound()
    {
        SoundManager.PlayClick();
    }

    void OpaliReklamu(UnityEngine.UI.Button btn)
    {
        ZenvirixCMS.Instance.ShowAd(btn.tag);
    }

    /// <summary>
    /// Sets every Button below root to the same tag, at any depth.
    /// </summary>
    public void EditTagToGuiELements(GameObject root, string tagName)
    {
        foreach (Transform child in root.transform)
        {
            GameObject childGO = child.gameObject;
            UnityEngine.UI.Button btnTemp = childGO.GetComponent<UnityEngine.UI.Button>();
            if (btnTemp != null)
            {
                btnTemp.tag = tagName;
            }

            EditTagToGuiELements(childGO, tagName);
        }
    }

    public void EditTagFirstLetterBig(GameObject root)
    {
        foreach (Transform child in root.transform)
        {
            GameObject childGO = child.gameObject;
            UnityEngine.UI.Button btnTemp = childGO.GetComponent<UnityEngine.UI.Button>();
            if (btnTemp != null && btnTemp.tag != "Untagged")
            {
                // Upper-cases only the first letter, for example "shop" becomes "Shop". Buttons
                // tagged "Untagged" are left alone.
                string newStringTag = btnTemp.tag.Substring(0, 1).ToUpper() + btnTemp.tag.Substring(1, btnTemp.tag.Length - 1);
                btnTemp.tag = newStringTag;
            }

            EditTagFirstLetterBig(childGO);
        }
    }

}

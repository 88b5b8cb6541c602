/*
 * Fills the Scroll on the same object with the shop items of a category. OpenScroll picks the item
 * component type for the category name, resets the parent ScrollRect's horizontal scrollbar and,
 * except for piercing categories, adds native ads one frame later. OpenScrollAfter delays that
 * call. Awake loads every sprite under Resources/Textures/PatrenThumb into static lookups shared
 * by all instances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class ScrollManager : MonoBehaviour
{
    public enum ModeEdit
    {
        Hair,
        HairColor,
    };

    public static ModeEdit currentModeEdit;

    public static Sprite[] spritePaterenThumb;
    public static Dictionary<string, Sprite> dicSpritePaterenThumb;

    public Sprite spriteColor;
    public Sprite spriteModel;

    private Scroll scroll;


    public void Awake()
    {
        scroll = GetComponent<Scroll>();

        spritePaterenThumb = Resources.LoadAll<Sprite>("Textures/PatrenThumb");
        dicSpritePaterenThumb = new Dictionary<string, Sprite>();
        // Dictionary.Add throws on a repeated key, so sprite names in that folder must be unique.
        foreach (Sprite tk in spritePaterenThumb)
        {
            dicSpritePaterenThumb.Add(tk.name, tk);
        }
    }

    public void OpenScrollAfter(string name)
    {
        // Because any pending coroutine is stopped first, only the last name given within
        // timeForScrollRefresh seconds is opened.
        StopCoroutine("OpenScrollAfterCorutine");
        StartCoroutine("OpenScrollAfterCorutine",name);
    }

    IEnumerator OpenScrollAfterCorutine(string name)
    {
        yield return new WaitForSeconds(GlobalVariables.timeForScrollRefresh);
        OpenScroll(name);
    }

    public void OpenScroll(string name)
    {
        bool ads = false;
        switch (name)
        {
            case "Hair":
                List<object> items = Parser.GetCategoryShop(name);
                scroll.AddList("ScrolItemHair", items);
                
                break;
            case "Hair_RGB":
                items = Parser.GetCategoryShop(name);
                scroll.AddList("ScrolItemHairColor", items);
                break;
            case "Brow":
                items = Parser.GetCategoryShop(name);
                scroll.AddList("ScrolItemBrow", items);
                break;
            case "Brow_RGB":
                items = Parser.GetCategoryShop(name);
                scroll.AddList("ScrolItemBrowColor", items);
                break;
            case "Eye_RGB":
                items = Parser.GetCategoryShop(name);
                scroll.AddList("ScrolItemEyeColor", items);
                break;
            case "Eyelashe":
                items = Parser.GetCategoryShop(name);
                scroll.AddList("ScrolItemEyelashe", items);
                break;
            case "Eyelashe_RGB_Base":
                items = Parser.GetCategoryShop(name);
                scroll.AddList("ScrolItemEyelasheColorBase", items);
                break;
            case "Eyelashe_RGB_Edge":
                items = Parser.GetCategoryShop(name);
                scroll.AddList("ScrolItemEyelasheColorEdge", items);
                break;
            // Powder, Eyeshadow, Eyeliner and Lipstick fall through to one case and all use
            // ScrolItemEdit.
            case "Powder":

            case "Eyeshadow":
                
            case "Eyeliner":
                
            case "Lipstick":
                items = Parser.GetCategoryShop(name);
                scroll.AddList("ScrolItemEdit", items);
                break;
            case "Patern":
                items = Parser.GetCategoryShop(name);
                scroll.AddList("ScrolItemPatern", items);
               
                break;
            case "Patern_RGB":
                items = Parser.GetCategoryShop(name);
                scroll.AddList("ScrolItemPaternColor", items);
                
                break;
            case "Piercing":
            case "Piercing_Point":
            case "Piercing_Ring":
                items = Parser.GetCategoryShop(name);
                scroll.AddList("ScrolItemPiercing", items);
                // ads marks the categories for which no native ads are added below.
                ads = true;
                break;
            case "Piercing_RGB":
                items = Parser.GetCategoryShop(name);
                scroll.AddList("ScrolItemPiercingColor", items);
                ads = true;
                break;
            // An unknown name adds no items, but it still resets the scrollbar and adds native
            // ads.
            default:
                Debug.LogError("Pozvana je kategorija sa razlicitim imenom: - "+name);
                break;
        }

        // Reset the ScrollBar
        transform.parent.GetComponent<ScrollRect>().horizontalScrollbar.value = 0;

        // Add native ads when needed
        if (!ads)
        {
            StartCoroutine("AddNativeAds");
        }
    }

    /// <summary>
    /// Builds an empty List&lt;T&gt; for a type known only at run time. For example, typeof(string)
    /// gives a List&lt;string&gt; returned as IList.
    /// </summary>
    public IList createList(Type myType)
    {
        Type genericListType = typeof(List<>).MakeGenericType(myType);
        return (IList)Activator.CreateInstance(genericListType);
    }

    IEnumerator AddNativeAds()
    {
        // Waiting one frame lets the old items destroyed by ClearScroll leave the hierarchy before
        // the NativeManager on the Canvas object works on this scroll.
        yield return null;
        GameObject.Find("Canvas").GetComponent<NativeManager>().AddToScrollUI(gameObject, 3);
    }
}

/*
 * Turns mouse clicks on layer-9 colliders into actions for a set of copy buttons. LateUpdate
 * raycasts on press and again on release, and acts only when both hit objects with the same name.
 * Copy and Copy paste toggle the buttons' reveal animation. A Copy dugme_ button selects a
 * piercing position, opens the matching scroll list and marks itself, while the rest return to
 * idle. The static copyActiveState gates showing and hiding.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CopyComandHolder : MonoBehaviour
{
    /// <summary>
    /// -1 means hidden. ShowHolderComandCopy sets 0, and a button click sets the number parsed from
    /// that button's name.
    /// </summary>
    public static int copyActiveState = -1;

    private GameObject clickedItem;
    private GameObject releasedItem;

    public CopyDugme[] arrCopyDugme;
    public PiercingManager piercingManager;
    public MenuManager menuManager;
    public Animator animatorScroll;
    public ScrollManager scrollManager;
    public Button btnSecond_RGB;

    private void Start()
    {
        // The Copy paste collider starts disabled, so it takes clicks only once other code enables
        // it; handling a click on it disables it again.
        GameObject.Find("Copy paste").GetComponent<BoxCollider>().enabled = false;
    }

    private void LateUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            clickedItem = RaycastFunction(Input.mousePosition);
        }
        else if(Input.GetMouseButtonUp(0))
        {
            releasedItem = RaycastFunction(Input.mousePosition);
            // Names are compared rather than references, so two different objects with the same
            // name also count as one click.
            if (releasedItem != null && clickedItem != null)
            {
                Debug.Log("releasedItem.name " + releasedItem.name);
                if (clickedItem.name == releasedItem.name)
                {
                    if (releasedItem.name == "Copy")
                    {
                        if (copyActiveState == -1) 
                        {
                            ShowHolderComandCopy();
                        }
                        else
                        {
                            HideHolderComandCopy();
                        }
                    }
                    else if (releasedItem.name == "Copy paste")
                    {
                        if (copyActiveState == -1)
                        {
                            ShowHolderComandCopy();
                        }
                        else
                        {
                            HideHolderComandCopy();
                        }
                        releasedItem.GetComponent<BoxCollider>().enabled = false;
                    }
                    else if (releasedItem.name.IndexOf("Copy dugme_") != -1)
                    {
                        // Substring(11) skips the 11-character prefix "Copy dugme_", so "Copy
                        // dugme_3" gives 3. A suffix that is not an integer makes int.Parse throw.
                        copyActiveState = int.Parse(releasedItem.name.Substring(11));
                        for (int j = 0; j < arrCopyDugme.Length; j++)
                        {
                            GameObject copyItem = arrCopyDugme[j].gameObject;
                            if (releasedItem.name == copyItem.name)
                            {
                                copyItem.GetComponent<CopyDugme>().StopIdle();
                                copyItem.GetComponent<SpriteRenderer>().color = new Color(183f / 255f, 52f / 255f, 136f / 255f);

                                // The position comes from the array index j, not from the parsed
                                // number, so arrCopyDugme must be ordered like the
                                // PiercingPozition enum.
                                piercingManager.currentPosit = (PiercingManager.PiercingPozition)j;
                                if (piercingManager.currentPosit == PiercingManager.PiercingPozition.Usta_IznadLevo
                                    || piercingManager.currentPosit == PiercingManager.PiercingPozition.Usta_IznadDesno
                                    || piercingManager.currentPosit == PiercingManager.PiercingPozition.Nos_GoreLevo
                                    || piercingManager.currentPosit == PiercingManager.PiercingPozition.Nos_GoreDesno)
                                {
                                    scrollManager.OpenScrollAfter("Piercing_Point");
                                }
                                else if (piercingManager.currentPosit == PiercingManager.PiercingPozition.Nos_Sredina
                                    || piercingManager.currentPosit == PiercingManager.PiercingPozition.Nos_Levo
                                    || piercingManager.currentPosit == PiercingManager.PiercingPozition.Nos_Desno)
                                {
                                    scrollManager.OpenScrollAfter("Piercing_Ring");
                                }
                                else
                                {
                                    scrollManager.OpenScrollAfter("Piercing");
                                }
                                menuManager.PlayReOpenAnimation(animatorScroll);
                            }
                            else
                            {
                                // Random start points in the idle clip keep the unselected buttons
                                // out of step with each other.
                                copyItem.GetComponent<CopyDugme>().PlayIdle(UnityEngine.Random.Range(0f, 1f));
                                copyItem.GetComponent<SpriteRenderer>().color = new Color(191f / 255, 191f / 255, 191f / 255);
                            }
                        }

                        // The sound and the "Click" ad request run once per button click, after
                        // every button has been updated.
                        SoundManager.PlayClick();
                        ZenvirixCMS.Instance.ShowAd("Click");
                    }
                }
            }
        }
    }

    public void ShowHolderComandCopy()
    {
        for (int i = 0; i < arrCopyDugme.Length; i++)
        {
            GameObject copyDugme = arrCopyDugme[i].gameObject;
            copyDugme.GetComponent<Animation>()["CopyPaste in"].time = 0;
            copyDugme.GetComponent<Animation>()["CopyPaste in"].speed = 1;
            copyDugme.GetComponent<Animation>().Play("CopyPaste in");
        }
        copyActiveState = 0;
    }

    public void HideHolderComandCopy()
    {
        if (copyActiveState != -1)
        {
            for (int i = 0; i < arrCopyDugme.Length; i++)
            {
                GameObject copyDugme = arrCopyDugme[i].gameObject;
                // Plays the reveal clip backwards from near its end at three times normal speed.
                // CopyDugme.EndEvent starts idle only at speed 1, so hiding does not restart
                // idling.
                copyDugme.GetComponent<Animation>()["CopyPaste in"].time = 0.99f;
                copyDugme.GetComponent<Animation>()["CopyPaste in"].speed = -3;
                copyDugme.GetComponent<Animation>().Play("CopyPaste in");
            }
            copyActiveState = -1;
        }
    }

    private GameObject RaycastFunction(Vector3 vector)
    {
        // Only colliders on layer 9 within 500 units count. The nearest hit is returned, or null
        // when nothing is hit.
        int layerMask = 1 << 9;
        Ray ray = GetComponent<Camera>().ScreenPointToRay(vector);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 500f, layerMask))
        {
            return hit.collider.gameObject;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns every button to unselected idle and stops the scroll animation; copyActiveState is
    /// left unchanged.
    /// </summary>
    public void ResetButtons()
    {
        for (int i = 0; i < arrCopyDugme.Length; i++)
        {
            GameObject copyItem = arrCopyDugme[i].gameObject;
            copyItem.GetComponent<CopyDugme>().PlayIdle(UnityEngine.Random.Range(0f, 1f));
            copyItem.GetComponent<SpriteRenderer>().color = new Color(191f / 255, 191f / 255, 191f / 255);
        }

        menuManager.PlayStopAnimation(animatorScroll);
    }
}

/*
 * A scroll-list entry for an eyelash model. SetData shows the list's shared frame sprite and a
 * thumbnail looked up by texName, and hides the lock for free or unlocked items. A click applies
 * the eyelash model to the girl.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrolItemEyelashe : ScrollItem<EyelasheItem> {

	// Use this for initialization
	public void Start () {
		base.Start ();
	}

	public override void OnClick ()
	{
		Aplikacija.girlGlobal.SetEyelasheModel(data);
	}

	public override void SetData (object objData)
	{
		data=(EyelasheItem)objData;
		if(button==null)
			Start();
		// The frame sprite comes from the ScrollManager on the parent, so the entry must sit
		// directly under it.
		button.GetComponent<Image>().sprite=transform.parent.GetComponent<ScrollManager> ().spriteModel;
			button.transform.Find("Thumb").GetComponent<Image>().sprite=GlobalVariables.GetSpriteThumb(data.texName);
		RefreshUnlockItemData();
	}

	public override void OnLanguageChange ()
	{
	}
	
	public override void RefreshUnlockItemData ()
	{
		if(data.price == 0 || GlobalVariables.isUnlockAll){
			button.transform.Find("Lock").gameObject.SetActive(false);
		}
	}
}

/*
 * A scroll-list entry for a brow model. SetData shows the list's shared frame sprite and a
 * thumbnail looked up by idBrow, and hides the lock for free or unlocked items. A click applies
 * the brow model to the girl.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrolItemBrow : ScrollItem<BrowItem> {

	// Use this for initialization
	public void Start () {
		base.Start ();
	}

	public override void OnClick ()
	{
		Aplikacija.girlGlobal.SetBrowModel(data);
	}

	public override void SetData (object objData)
	{
		data=(BrowItem)objData;
		// Start is called here when SetData runs before Unity's own Start has set up button.
		if(button==null)
			Start();
		button.GetComponent<Image>().sprite = transform.parent.GetComponent<ScrollManager> ().spriteModel;
		button.transform.Find("Thumb").GetComponent<Image>().sprite=GlobalVariables.GetSpriteThumb(data.idBrow);
		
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

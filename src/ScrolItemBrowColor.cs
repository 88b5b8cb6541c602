/*
 * A colour swatch for brows. SetData tints the button with the colour, clears its label, hides the
 * thumbnail and hides the lock for free or unlocked items. A click applies the colour to the
 * girl's brows.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrolItemBrowColor : ScrollItem<ColorID> {

	// Use this for initialization
	public void Start () {
		base.Start ();
	}

	public override void OnClick ()
	{
		Aplikacija.girlGlobal.SetBrowColor(data);
	}

	public override void SetData (object objData)
	{
		data=(ColorID)objData;
		if(button==null)
			Start();
		button.GetComponent<Image>().color=data.color;
		button.GetComponentInChildren<Text>().text=string.Empty;
		button.transform.Find("Thumb").GetComponent<Image>().enabled=false;
		
		RefreshUnlockItemData();
	}

	public override void OnLanguageChange ()
	{
	}
	
	public override void RefreshUnlockItemData ()
	{
		// This only hides the lock; nothing here shows it again.
		if(data.price == 0 || GlobalVariables.isUnlockAll){
			button.transform.Find("Lock").gameObject.SetActive(false);
		}
	}

}

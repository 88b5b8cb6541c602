/*
 * A colour swatch for hair. SetData tints the button, clears its label, hides the thumbnail and
 * hides the lock for free or unlocked items. A click applies the colour to the girl's hair.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrolItemHairColor : ScrollItem<ColorID> {

	// Use this for initialization
	public void Start () {
		base.Start ();
	}

	public override void OnClick ()
	{
		Aplikacija.girlGlobal.SetHairColor(data);
	}

	public override void SetData (object objData)
	{
		data=(ColorID)objData;
		// Start is called here when SetData comes before Unity's own Start.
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
		if(data.price == 0 || GlobalVariables.isUnlockAll){
			button.transform.Find("Lock").gameObject.SetActive(false);
		}
	}
}

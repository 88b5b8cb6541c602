/*
 * A colour swatch for patterns. SetData tints the button, clears its label, hides the thumbnail
 * and hides the lock for free or unlocked items. A click sends the colour to
 * PatternCreator.SetPaternColorOnFace.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrolItemPaternColor : ScrollItem<ColorID> {

	PatternCreator patternCreator;
	// Use this for initialization
	public void Start () {
		base.Start ();
		// Looked up by name once in Start, so a PatternCreator object must be in the scene by
		// then.
		patternCreator = GameObject.Find ("PatternCreator").GetComponent<PatternCreator> ();
	}
	
	public override void OnClick ()
	{
		patternCreator.SetPaternColorOnFace (data);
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
		if(data.price == 0 || GlobalVariables.isUnlockAll){
			button.transform.Find("Lock").gameObject.SetActive(false);
		}
	}
}

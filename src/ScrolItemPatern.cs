/*
 * A scroll-list entry for a pattern. SetData shows the list's frame sprite tinted black and a
 * thumbnail chosen from the pattern's texture and offsets. A click hands the item to the
 * PatternCreator found by name in Start. The lock is hidden for free or unlocked items.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrolItemPatern : ScrollItem<PaternItem> {
	
	PatternCreator patternCreator;
	// Use this for initialization
	public void Start () {
		base.Start ();
		patternCreator = GameObject.Find ("PatternCreator").GetComponent<PatternCreator> ();
	}
	
	public override void OnClick ()
	{
		patternCreator.SetPaternItem (data);
	}
	
	public override void SetData (object objData)
	{
		data=(PaternItem)objData;
		if(button==null)
			Start();
		button.GetComponent<Image>().sprite=transform.parent.GetComponent<ScrollManager> ().spriteModel;
		button.GetComponent<Image>().color= Color.black;
		// The text "null" marks an entry with no texture. Its thumbnail is looked up under that
		// same text, and its label is kept.
		if(data.materialTextura!="null"){
			// Example: materialTextura "Dots" with offsets 1 and 0 looks up "DotsThumb_1_0", and
			// the label is cleared.
			button.transform.Find("Thumb").GetComponent<Image>().sprite=GlobalVariables.GetSpritePaternThumb(data.materialTextura+"Thumb_"+data.texOffsetX+"_"+data.texOffsetY);
			button.GetComponentInChildren<Text>().text=string.Empty;
		}else{
			button.transform.Find("Thumb").GetComponent<Image>().sprite=GlobalVariables.GetSpriteThumb(data.materialTextura);
		}
		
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

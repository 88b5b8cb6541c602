/*
 * A makeup colour entry. SetData shows the item's colour, or a clear-colour sprite when alpha is
 * 0, and shows the extra Image child for any type other than "regular". A click sends the item to
 * FarbanjeManager, sets the tool colour and copies data.type into lakType. Click action 0 is
 * switched on for free or unlocked items and off for the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrolItemEdit : ScrollItem<LipstickItem> {
	
	FarbanjeManager farbanjeManager;
	ToolsManager toolsManager;

	// Use this for initialization
	public void Start () {
		base.Start ();
		farbanjeManager = GameObject.Find ("Farbanje").GetComponent<FarbanjeManager> ();
		toolsManager = GameObject.Find ("ToolHolder").GetComponentInChildren<ToolsManager> ();
		
	}
	
	public override void OnClick ()
	{
		farbanjeManager.SetMakeUpColor (data);
		toolsManager.SetColor (data.colorLipstick.color);
		farbanjeManager.farbanje.lakType= data.type;
	}
	
	public override void SetData (object objData)
	{
		data=(LipstickItem)objData;	
		if(button==null)
			Start();
		// Alpha 0 marks a clear entry. The swatch is set to white so the clear sprite shows
		// untinted, and the entry's own Image is hidden.
		if(data.colorLipstick.color.a ==0){
			transform.GetComponent<Image>().enabled = false;
			transform.Find ("ImageColor").GetComponent<Image>().sprite=Aplikacija.Instance.editColorClear;
			transform.Find ("ImageColor").GetComponent<Image>().color=Color.white;
		}else{
			transform.Find ("ImageColor").GetComponent<Image>().color=data.colorLipstick.color;
		}
		
		if(data.type=="regular"){
			transform.Find ("Image").gameObject.SetActive(false);
		}else{
			transform.Find ("Image").gameObject.SetActive(true);
		}
		
		RefreshUnlockItemData();
	}

	public override void OnLanguageChange ()
	{
	}

	public override void RefreshUnlockItemData ()
	{
		if(data.colorLipstick.price == 0 || GlobalVariables.isUnlockAll){
			button.transform.Find("Lock").gameObject.SetActive(false);
			// Unlike the other entries, the price here is read from colorLipstick, and the click
			// action is gated as well as the lock.
			setOnOnClickAction(0);
		}else{
			setOffOnClickAction(0);
		}
	}
}

/*
 * A colour swatch for piercings. SetData tints the button, clears its label and hides the lock for
 * free or unlocked items. A click passes the colour to the PiercingManager under the face
 * hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrolItemPiercingColor : ScrollItem<ColorID> {

	PiercingManager piercingManager;
	// Use this for initialization
	public void Start () {
		base.Start ();
		// The path FaceMakeupReady/PLAYER/PLAYER_Girl_Face_Mesh_Piercing_Zones must exist when
		// Start runs.
		piercingManager = GameObject.Find("FaceMakeupReady").transform
			.Find ("PLAYER").Find ("PLAYER_Girl_Face_Mesh_Piercing_Zones").GetComponentInChildren<PiercingManager> ();
	}
	
	public override void OnClick ()
	{
		piercingManager.SetColor (data);
	}

	public override void SetData (object objData)
	{
		data=(ColorID)objData;
		if(button==null)
			Start();
		// Unlike the other swatches, the Thumb child is left enabled here.
		button.GetComponent<Image>().color=data.color;
		button.GetComponentInChildren<Text>().text=string.Empty;		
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

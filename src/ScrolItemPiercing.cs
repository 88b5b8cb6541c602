/*
 * A scroll-list entry for a piercing model. SetData shows a thumbnail looked up by meshName and
 * hides the lock for free or unlocked items. A click passes the item to a PiercingManager found
 * under the face hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrolItemPiercing : ScrollItem<PiercingItem> {

	PiercingManager piercingManager;
	// Use this for initialization
	public void Start () {
		base.Start ();
		// The path FaceMakeupReady/PLAYER/PLAYER_Girl_Face_Mesh_Piercing_Zones must exist when
		// Start runs. The lookup is not repeated afterwards.
		piercingManager = GameObject.Find("FaceMakeupReady").transform
			.Find ("PLAYER").Find ("PLAYER_Girl_Face_Mesh_Piercing_Zones").GetComponentInChildren<PiercingManager> ();
	}

	public override void OnClick ()
	{
		piercingManager.SetModel (data);
	}

	public override void SetData (object objData)
	{
		data=(PiercingItem)objData;
		if(button==null)
			Start();
		button.transform.Find("Thumb").GetComponent<Image>().sprite=GlobalVariables.GetSpriteThumb(data.meshName);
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

/*
 * Configures one shared yes/no popup from a named preset. Awake builds a table that maps each name
 * to a LanguageManager text index and to a list of persistent listener slots on btnYes.onClick.
 * SetPopUp applies that text, switches every listener off, then turns on listener 0 plus the
 * preset's slots. DeleteSaveItem is a target a Yes listener can call, and it acts on whatever
 * GlobalVariables.scrollLoadForDelete holds at that moment.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;


public class PopUpYesNo : MonoBehaviour {

	public Text textPitanje;
	public Text textBtnYes;
	public Button btnYes;

	Dictionary<string, DataPopUpAction> dicPopUpSet;

	public PopUpYesNo(){

	}

	void Awake(){
		dicPopUpSet = new Dictionary<string, DataPopUpAction> ();

		// The listener numbers are positions in btnYes's persistent listener list, so they must
		// follow that list's order. Add throws if a key is repeated.
		dicPopUpSet.Add("resetHairFaceMenu", new DataPopUpAction(0, new int[1]{1}));
		dicPopUpSet.Add("resetMakeUp", new DataPopUpAction(0, new int[2]{2, 3}));
		dicPopUpSet.Add("resetMakeUpAll", new DataPopUpAction(1, new int[2]{2, 3}));
		dicPopUpSet.Add("resetPiercing", new DataPopUpAction(0, new int[2]{4, 5}));
		dicPopUpSet.Add("deleteSave", new DataPopUpAction(2, new int[1]{6}));
	}

	public void SetPopUp(string namePopUp){
		if (dicPopUpSet.ContainsKey (namePopUp)) {
			DataPopUpAction popUpSet = dicPopUpSet [namePopUp];
			SetPopUp (popUpSet);
		} else {
			Debug.LogError ("Ne postoji kljuc -"+namePopUp+"- u hesh tabeli");
		}

	}

	void SetPopUp(DataPopUpAction popUp){
		textPitanje.text = LanguageManager.listPopUpText [popUp.index].pitanje;
		textBtnYes.text = LanguageManager.listPopUpText [popUp.index].buttonYes;

		// Listeners enabled by an earlier preset are cleared here, so they cannot fire alongside
		// the new ones.
		ResetAllListener();

		// Example: "resetMakeUpAll" shows listPopUpText[1] and enables listeners 0, 2 and 3.
		// RuntimeOnly lets each one fire in play mode.
		btnYes.onClick.SetPersistentListenerState(0, UnityEventCallState.RuntimeOnly);
		foreach(int indexId in popUp.arrIndexAction){
			btnYes.onClick.SetPersistentListenerState(indexId, UnityEventCallState.RuntimeOnly);
		}
	}

	void ResetAllListener(){
		//Reset Listener
		for(int i = 0; i < btnYes.onClick.GetPersistentEventCount(); i++)
		{       

			btnYes.onClick.SetPersistentListenerState(i, UnityEventCallState.Off);
		}
	}

	public void DeleteSaveItem(){
		// The item to delete must be stored in this global before the popup's Yes is pressed.
		// Otherwise only an error is logged.
		if(GlobalVariables.scrollLoadForDelete != null){
			GlobalVariables.scrollLoadForDelete.DeleteItemData();
		}else{
			Debug.LogError ("Item za brisanje nije upisan u globalnu promenjivu - GlobalVariables.scrollLoadForDelete");
		}
	}
}

class DataPopUpAction{
	public int index;
	public int[] arrIndexAction;

	public DataPopUpAction(int index_C,int[] arrIndexAction_C){
		index = index_C;
		arrIndexAction = arrIndexAction_C;
	}
}

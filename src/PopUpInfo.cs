/*
 * Shows a message popup: sets the text, activates itself, plays the open animation through the
 * parent's MenuManager and hides itself after three seconds. A new alert restarts the timer, and
 * HideAlert cancels it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopUpInfo : MonoBehaviour {
	public Text textPitanje;
	public void ShowAlert(string info){
		textPitanje.text = info;
		gameObject.SetActive (true);
		transform.parent.GetComponent<MenuManager> ().PlayOpenAnimation (gameObject.GetComponent<Animator>());

        StopCoroutine("HideAlertAfterWait");
        StartCoroutine("HideAlertAfterWait", 3.0f); 
	}

    IEnumerator HideAlertAfterWait(float time)
    {
        yield return new WaitForSeconds(time);
        HideAlert();
    }

	public void HideAlert(){
        StopAllCoroutines();
        gameObject.SetActive (false);

    }
}

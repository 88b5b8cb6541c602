/*
 * On start, loads the scene at build index 1.
 */
using UnityEngine;

public class ScenaLoading : MonoBehaviour {
	
	void Start () {
		Application.LoadLevel(1);
	}

	void Update () {
	
	}

}

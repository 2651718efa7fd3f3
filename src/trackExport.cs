using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class trackExport : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Passes the arrival to the gameController on the object named "Canvas".
	/// </summary>
	void trackMove(){
		GameObject.Find("Canvas").GetComponent<gameController> ().trackArrive ();
	}

	IEnumerator tubeTopPlayAgain(){
		yield return new WaitForSeconds (gameController.loadSpeed);
	}

}

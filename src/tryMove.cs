/*
 * Slides a box left across its stage each frame at levels.moveSpeed for its levelName, and fires
 * one-time events as it passes fixed x positions. It calls boxIn below 200 and SortersPlay below
 * 80, counts the box below -340 and destroys it below -600.
 */
using UnityEngine;

public class tryMove : MonoBehaviour {
	public int levelName;
	private int instNumb;

	private RectTransform myRectTransform;
	private int boxSend;
	private float levelSpeed;
	bool playAnim = true;

	void Start () {
		myRectTransform = GetComponent<RectTransform> ();
	}

	// Update is called once per frame
	void Update () {
		//first move in sorter
		if (myRectTransform.localPosition.x < 200) {
			if (instNumb < 1) {
				GameObject.Find ("level0" + levelName).GetComponent<countController> ().boxIn ();
				// Set above 1 so the box enters the sorter only once; boxSend and playAnim guard
				// their events the same way.
				instNumb = 300;
			}
		}


		myRectTransform.localPosition += Vector3.left * Time.deltaTime * levels.moveSpeed [levelName];
		if (myRectTransform.localPosition.x < -600) {
			Destroy (gameObject);

		}

		if (myRectTransform.localPosition.x < -340) {
			if (boxSend < 1) {
				countController.boxes += levels.boxProduction [levelName];
				gameController.allBoxNumbers += levels.boxProduction [levelName];
				boxSend = 3;
				GameObject.Find ("level0" + levelName).GetComponent<countController> ().countShow ();
			}
		}
		if (myRectTransform.localPosition.x < 80) {
			if (playAnim) {
				playAnim = false;
				GameObject.Find ("level0" + levelName).GetComponent<countController> ().SortersPlay ();
			}
		}

	}
}

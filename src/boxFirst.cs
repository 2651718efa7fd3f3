/*
 * Moves a box left at its level's speed and fires one-time events as it passes fixed x positions.
 * It starts the sorter animation below 80, adds the level's production to the box counts below
 * -340, and is removed below -600.
 */
using UnityEngine;

public class boxFirst : MonoBehaviour {

    public int levelName;
    RectTransform myRectTransform;
    private float levelSpeed;
    private int boxProduction;
    private int boxSend = 0;
    private bool playAnim = true;


	// Use this for initialization
	void Start () {
        myRectTransform = GetComponent<RectTransform>();
    }
	
	// Update is called once per frame
	void Update () {
        myRectTransform.localPosition += Vector3.left * Time.deltaTime * levels.moveSpeed[levelName];


        // Destroy takes effect after this frame, so the checks below still run.
        if (myRectTransform.localPosition.x < -600)
        {
            Destroy(gameObject);
        }


        // boxSend goes from 0 to 3, so the counts are added only once; for example, a production
        // of 2 raises both countController.boxes and gameController.allBoxNumbers by 2.
        if (myRectTransform.localPosition.x < -340 && boxSend < 1)
        {
            countController.boxes = countController.boxes + (levels.boxProduction[levelName]);
            gameController.allBoxNumbers = gameController.allBoxNumbers + (levels.boxProduction[levelName]);
            boxSend = 3;

            // The counter is found by name, so level 3 looks for an object called level03.
            GameObject.Find("level0" + levelName).GetComponent<countController>().countShow();
        }

        // Clearing playAnim stops the sorter call from repeating on later frames.
        if(myRectTransform.localPosition.x < 80 && playAnim)
        {
            playAnim = false;
            GameObject.Find("level0" + levelName).GetComponent<countController>().SortersPlay();
        }
    }
}

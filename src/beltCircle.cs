/*
 * Spins a UI element around its z axis at its level's levels.moveSpeed value, in degrees per
 * second.
 */
using UnityEngine;

public class beltCircle : MonoBehaviour {

    public float moveSpeed = 0.5f;
    public int levelName;
    private float levelSpeed;

    private float z = 0;


    RectTransform myRectTransform;

    // Use this for initialization
    void Start () {
        myRectTransform = GetComponent<RectTransform>();
    }
	
	// Update is called once per frame
	void Update () {
        z = z + Time.deltaTime * levels.moveSpeed[levelName];

        // Example: 359.8 plus a step of 0.5 gives 360.3, which resets to 0 rather than wrapping to
        // 0.3.
        if (z > 360)
        {
            z = 0;
        }

        myRectTransform.localRotation = Quaternion.Euler(0f, 0f, z);
    }
}

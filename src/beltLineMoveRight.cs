/*
 * Mirror of beltLineMove for belts running right. It spawns one box when x passes -200 and
 * destroys the segment past 600.
 */
using UnityEngine;

public class beltLineMoveRight : MonoBehaviour
{

    public GameObject postBox;
    public GameObject boxInPlace;
    public string boxParent;
    public string levelNumber;

    private GameObject levelBelt;

    Vector3 newPos = new Vector3(-42f, 0f, 0f);

    private int instNumb = 0;
    private float fNumb;

    public float moveSpeed = 0.5f;

    RectTransform myRectTransform;

    public int levelName;
    private int boxSend = 0;
    private float levelSpeed;

    // Use this for initialization
    void Start()
    {
        myRectTransform = GetComponent<RectTransform>();

        levelBelt = GameObject.Find(boxParent ?? "");
    }

    // Update is called once per frame
    void Update()
    {
        // instNumb jumps from 0 to 300 after the first spawn, so this block runs only once per
        // segment.
        if (myRectTransform.localPosition.x > -200 && instNumb < 1)
        {
            GameObject cloneBox = Instantiate(postBox, boxInPlace.transform.position, Quaternion.identity);
            cloneBox.transform.parent = levelBelt.transform;
            cloneBox.transform.localScale = new Vector3(1f, 1f, 1f);
            instNumb = 300;
        }

        // Speed comes from levels.moveSpeed, so all pieces of one level move together.
        myRectTransform.localPosition += Vector3.right * Time.deltaTime * levels.moveSpeed[levelName];

        // Example: at a speed of 100 the 800 units from -200 to 600 take 8 seconds.
        if (myRectTransform.localPosition.x > 600)
        {
            Destroy(gameObject);
        }
    }
}

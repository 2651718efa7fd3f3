using UnityEngine;
using UnityEngine.UI;

public class StarGet : MonoBehaviour
{
	private string[] des = new string[9];
	public Text stageDes;
	public Image sortersPic;
    void Start()
    {
		des [0] = "robots";
		des [1] = "ZOMBIE";
		des [2] = "MUMMY";
		des [3] = "VAMPIRES";
		des [4] = "ALIENS";
		des [5] = "SPACEMAN";
		des [6] = "NINJA";
		des [7] = "MONKEY";
    }

    // Update is called once per frame
    void Update()
    {
		// des is indexed by stars, and only slots 0 to 7 are filled, so from the eighth star on the
		// text and sprite stay on the last one.
		stageDes.text = des [Mathf.Min(gameController.stars, 7)].ToUpper() +"";


		sortersPic.GetComponent<Image> ().sprite = Resources.Load (des[Mathf.Min(gameController.stars, 7)], typeof(Sprite)) as Sprite;
    }

	public void GetStar(){
		gameController.stars += 1;
		// Bonus is recomputed as stars times exp, not added to.
		gameController.bonus = gameController.stars * gameController.exp;
		PlayerPrefs.SetInt ("stars", gameController.stars);
		PlayerPrefs.SetInt ("bonus", gameController.bonus);
	}
}

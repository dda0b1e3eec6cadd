/*
 * Shows the saved score with a dollar sign, and shows an ad 7 seconds after the scene starts and
 * every 27 seconds after that.
 */
using UnityEngine;

using UnityEngine.UI;

public class gShopController : MonoBehaviour 
{
	public Text textScore;
	
	void Start () 
	{
		textScore.text = PlayerPrefs.GetInt("score", 0).ToString() + "$";
	}
	
	public void LoadScene(string level)
	{
		Application.LoadLevel(level);
	}
	
	float t;
	void Update () 
	{
		t += Time.deltaTime;
		
		if(t > 7)
		{
			t = -20;
			GameObject.Find("ADS").GetComponent<TorroRenADS>().ShowNow();
		}
	}
}

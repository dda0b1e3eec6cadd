/*
 * Initializes Unity Ads on supported platforms. ShowNow shows an ad at once, while ShowADS waits
 * one second and then raises a flag that the next OnGUI call clears before showing the ad.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.Advertisements;

public class TorroRenADS : MonoBehaviour
{
	
	bool isShow;
	
	void Awake()
	{
		if(Advertisement.isSupported == true)
		{
			string gameId = "YOUR_UNITY_ADS_GAME_ID";
			Advertisement.Initialize(gameId, false);
		}
		else
		{
			Debug.Log("Platform not supported");
		}
	}
	
	public void ShowADS()
	{
		StartCoroutine("CShow");
	}
	
	public void ShowNow()
	{
		Advertisement.Show();
	}
	
	IEnumerator CShow()
	{
			// WaitForSeconds counts scaled time, so while Time.timeScale is 0 the flag is not
			// raised.
			yield return new WaitForSeconds(1);
			
			isShow = true;
	}
	
	void OnGUI()
	{
		if(isShow == true)
		{
			Debug.LogError("SHOW ADS!");
			isShow = false;
			
			ShowOptions options = new ShowOptions();
			options.resultCallback = result => 
			{
				Debug.Log(result.ToString());
			};
			
			Advertisement.Show(null, options);
		}
	}
}

/*
 * Runs a level. It places the player at the start marker, gathers the bot adders on objects tagged
 * Respawn, and every tenth frame asks those between 40 and 80 units from the player to spawn. It
 * also removes bots the player has passed. Win freezes time, banks the travelled distance as score
 * and passes a random star count to gGameManager.
 */
using UnityEngine;

public class gGame : MonoBehaviour 
{
	public GameObject starter;
	public GameObject player;
	public GameObject[] preLoadedGO;
	
	gBotAdder[] botRespawns;
	
	public bool isActive;
	
	float distNear = 40;
	float distFar = 80;
	
	void Awake()
	{
		foreach (GameObject e in preLoadedGO)
		{
			Instantiate(e, Vector3.zero, Quaternion.Euler(0, 0, 0));
		}
	}
	
	public void Win()
	{
		Debug.LogError("WIN");
		
		Time.timeScale = 0;
		
		isActive = false;
		
		int dist = (int)player.transform.position.z;
		gGameManager.Instance.AddScore(dist);
		
		// Gives 1..3, as integer Range excludes the max.
		gGameManager.Instance.SetWin(Random.Range(1, 4));
	}
	
	void Start () 
	{
		isActive = true;
		
		player.transform.position = starter.transform.position;
		player.transform.rotation = starter.transform.rotation;
		
		GameObject[] resps = GameObject.FindGameObjectsWithTag("Respawn");
		botRespawns = new gBotAdder[resps.Length];
		for(int i = 0; i < resps.Length; i++)
		{
			botRespawns[i] = resps[i].GetComponent<gBotAdder>();
		}
	}
	
	
	void Update () 
	{
		if(isActive == true)
		{
			if(Time.frameCount % 10 == 0)
			{
				foreach(gBotAdder r in botRespawns)
				{
					float distance = Vector3.Distance(r.transform.position, player.transform.position);
					
					// Both bounds are exclusive, so an adder exactly 40 or 80 units away is
					// skipped.
					if(distance > distNear && distance < distFar)
					{
						r.CreateBot();
					}
				}
			}
			
			if(Time.frameCount % 60 == 0)	//every 1 sec destroy bots behind
			{
				foreach(GameObject go in GameObject.FindGameObjectsWithTag("Bot"))
				{
					// A bot is removed once it is more than 6 units behind the player on z.
					if(go.transform.position.z + 6 < player.transform.position.z)
					{
						Destroy(go);
					}
				}
			}
		}
	}
}

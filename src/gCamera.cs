/*
 * Keeps the camera at its starting offset from the player and, while time is not frozen, spawns
 * random bots ahead of it.
 */
using UnityEngine;

public class gCamera : MonoBehaviour 
{
	public GameObject[] bots;
	public Transform player;

	Vector3 pos;
	Vector3 rot;
		
	void Start ()
	{
		pos = transform.position - player.position;
		rot = transform.rotation.eulerAngles;
		
	}
	
	void Update () 
	{
		transform.position = pos + player.position;
		
		if(Time.timeScale != 0)
		{
			if(Time.frameCount % 60 == 0)
			{
				if(Random.Range(0, 3) == 1)	//33%
				{
					int b = Random.Range(0, bots.Length);
					// Bots appear 150 units ahead of the camera, at a random x within ±6.5 and a
					// fixed height of -0.65.
					Vector3 posNeed = new Vector3(Random.Range(-6.5f, 6.5f), -0.65f, transform.position.z + 150);
					Quaternion rotNeed = Quaternion.Euler(0, Random.Range(0, 360), 0);
					
					Instantiate(bots[b], posNeed, rotNeed);
				}
			}
		}
	}
}

/*
 * Spawns every effect prefab 0.3 units above the bot and removes the bot when an object tagged
 * Player enters its trigger.
 */
using UnityEngine;

public class gBotZombie : MonoBehaviour 
{
	public GameObject[] fx;
	
	void OnTriggerEnter(Collider coll)
	{
		if(coll.tag == "Player")
		{
			Death();
			Destroy(gameObject);
		}
	}
	
	void Death()
	{
		foreach (GameObject e in fx)
		{
			Instantiate(e, transform.position + new Vector3(0, 0.3f, 0), Quaternion.Euler(0, 0, 0));
		}
	}
}

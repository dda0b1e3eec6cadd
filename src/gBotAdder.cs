/*
 * Has a one-in-three chance per call to spawn a random bot prefab at a random point; because
 * nothing here clears isUsing, each adder places at most one bot.
 */
using UnityEngine;

public class gBotAdder : MonoBehaviour 
{
	public GameObject[] bots;
	public Transform[] points;
	bool isUsing;
	bool isFront = true;
	
	public void CreateBot()
	{
		if(isUsing == false)
		{
			if(Random.Range(0, 3) == 1)	//33%
			{
				isUsing = true;
				
				int p = Random.Range(0, points.Length);
				int b = Random.Range(0, bots.Length);
				
				if(isFront == true)
				{
					if(p > 1)
					{
						Instantiate(bots[b], points[p].position, Quaternion.Euler(0, Random.Range(0, 360), 0));
					}
					else
					{
						Instantiate(bots[b], points[p].position, Quaternion.Euler(0, Random.Range(0, 360), 0));
					}
				}
				else
				{
					// When isFront is false the bot takes the point's own rotation instead of a
					// random yaw.
					Instantiate(bots[b], points[p].position, points[p].rotation);
				}
				
			}
		}
	}
}

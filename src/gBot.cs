/*
 * Moves a bot forward each frame by its speed, slowing it while its child checker reports a tagged
 * collider and speeding it back up otherwise.
 */
using UnityEngine;

public class gBot : MonoBehaviour 
{
    public float speed;
    float maxSpeed;
    Rigidbody rigidBody;
    gChecker checker;
    bool isCrashed = false;

	// Use this for initialization
	void Start () 
    {
        checker = transform.FindChild("checker").GetComponent<gChecker>();
        rigidBody = GetComponent<Rigidbody>();
        // Each bot's speed becomes a random 0.5 to 1.75 times the inspector value, and that result
        // is its ceiling.
        speed *= Random.Range(0.5f, 1.75f);
        maxSpeed = speed;
	}

	// Update is called once per frame
	void Update ()
	{
        if (!isCrashed)
        {
            rigidBody.position += (transform.forward * speed * Time.deltaTime);

            if (checker.inZone)
            {
                if (speed > maxSpeed * 0.3f)
                {
                    // Removes 0.5% of maxSpeed per frame and stops once speed is at or below 30%
                    // of it.
                    speed -= maxSpeed * 0.005f;
                }
            }
            else
            {
                if (speed < maxSpeed)
                {
                    speed += maxSpeed * 0.005f;
                }
            }
        }
	}

    void OnCollisionEnter(Collision coll)
    {
    }

    void Crash(Vector3 force, Vector3 rotate)
    {
        rigidBody.velocity = force;
        rigidBody.AddTorque(rotate);
    }
}

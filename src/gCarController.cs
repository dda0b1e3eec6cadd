/*
 * Drives the player's car. Update turns accelerometer tilt and the up and down button flags into a
 * steering value and a speed, spins and steers the wheel models, and refreshes the engine pitch
 * and HUD text. FixedUpdate turns those values into the rigidbody velocity and yaw. Nothing runs
 * until isActive is set, and touching an object tagged Bot ends the run through gGameManager.
 */
using UnityEngine;

using UnityEngine.UI;

public class gCarController : MonoBehaviour 
{
	public GameObject body;
	public GameObject[] frontWheels;
	public GameObject[] backWheels;
	
	public bool isActive;
	
	public float speed;
	public float wheelRotationSpeed;
	
	//acceleration
	public float moveX;
	public float moveXSpeed;
	public float moveXMax;
	public float moveXFadeSpeed;
	
	public float bodyMaxAngle;
	public float wheelMaxAngle;
		
	Quaternion rotNeed;
	
	float wheelAngle;
	
	float maxSpeed = 47;
	float minSpeed = 14;
	
	public AudioSource snd;
	public Text textSpeed1;
	public Text textSpeed2;
	
	public Text textDist1;
	public Text textDist2;
	
	public bool moveUp;
	public bool moveDown;
	
	/// <summary>
	/// The flags stay as set until the next call, so a press and a release each need their own
	/// call.
	/// </summary>
	public void SetMoveUp(bool isUp)
	{
		moveUp = isUp;
	}
	
	public void SetMoveDown(bool isDown)
	{
		moveDown = isDown;
	}
	
	Rigidbody rigidBody;

	void Start () 
	{
		rigidBody = GetComponent<Rigidbody>();
		
	}
	
	
	void Update () 
	{
		if(isActive == true)
		{
			// UpdateWheels resets each wheel to a pure spin before CarControll adds the steering
			// yaw, so swapping these calls would drop the steer.
			UpdateWheels();
			CarControll();
			
			if(Time.frameCount % 5 == 0)
			{
				// Maps speed 14..47 to pitch 0.7..1.0; at 30.5, halfway, the pitch is 0.85.
				snd.pitch = ((speed - minSpeed) / (maxSpeed - minSpeed)) * 0.3f + 0.7f;
				
				// A top speed of 47 shows as 176 KMH.
				textSpeed1.text = ((int)(speed * 3.75f)).ToString() + " KMH";
				textSpeed2.text = ((int)(speed * 3.75f)).ToString() + " KMH";
				
				textDist1.text = ((int)(transform.position.z * 1.2f)).ToString() + " M";
				textDist2.text = ((int)(transform.position.z * 1.2f)).ToString() + " M";
			}
		}
	}
	
	//car controlling
	void CarControll () 
	{
		//AccelerometrInput
		float accel = Input.acceleration.x;
		
		// moveX is scaled by this frame's deltaTime and is read again by UpdateCar in FixedUpdate.
		moveX = accel * moveXSpeed * Time.deltaTime;
		
		//+speed
		if(moveUp == true)
		{
			if(speed < maxSpeed)
			{
				// Speed changes by a fixed step per rendered frame, not per second, and can pass a
				// limit by up to one step, e.g. 46.99 becomes 47.025.
				speed += 0.035f;
			}
		}
		else
		{
			if(speed > minSpeed)
			{
				speed -= 0.035f;
			}
		}
		
		if (moveDown == true && speed > minSpeed)
		{
			speed -= 0.05f;
		}
		
		//body rotation
		body.transform.localRotation = Quaternion.Euler(0, 0, moveX * bodyMaxAngle);
		
		//front wheels rotation
		foreach (GameObject b in frontWheels)
		{
			Vector3 tempRot = b.transform.localRotation.eulerAngles;
			
			b.transform.localRotation = Quaternion.Euler(tempRot.x, tempRot.y + (wheelMaxAngle * moveX * 100), tempRot.z);
		}
	}
	
	void FixedUpdate()
	{
		if(isActive == true)
		{
			UpdateCar();
		}
	}
	
	//carUpdate
	void UpdateCar()
	{
		//move forward
		rigidBody.velocity = new Vector3(moveX * moveXSpeed, 0, speed);
		
		//car turning
		rotNeed = Quaternion.Euler(0, moveX * 30, 0);
		
		transform.rotation = Quaternion.Lerp(transform.rotation, rotNeed, 0.2f);
	}
	
	//update all wheels
	void UpdateWheels()
	{
		wheelAngle += Time.deltaTime * speed * wheelRotationSpeed;
		
		//front wheels
		foreach (GameObject b in frontWheels)
		{
			b.transform.localRotation = Quaternion.Euler(wheelAngle, 0, 0);
		}
		
		//back wheels
		foreach (GameObject b in backWheels)
		{
			b.transform.localRotation = Quaternion.Euler(wheelAngle, 0, 0);
		}
	}
	
	void OnCollisionEnter(Collision coll)
	{
		if(coll.gameObject.tag == "Bot")
		{
			gGameManager.Instance.SetLose();
		}
	}
}

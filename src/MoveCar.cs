/*
 * Moves toward Target at Speed units per second until StopCar is called. An object tagged CarEnemy
 * sends TargetRanAway to the GameManager object once it is within 4 units of Target.
 */
using UnityEngine;

public class MoveCar : MonoBehaviour {
	public GameObject Target;
	bool CanMove;
	bool RanAway;
	public float Speed=3;

	void Start () {
		CanMove=true;
	}
	
	void Update () {

		
			if (CanMove)
		{
			// Keeping its own y means the car travels level even when Target sits higher or lower.
			transform.position=Vector3.MoveTowards(transform.position,new Vector3(Target.transform.position.x,transform.position.y,Target.transform.position.z),Speed*Time.deltaTime);

		}
		if (Vector3.Distance(transform.position,Target.transform.position)<=4 && gameObject.tag=="CarEnemy" && !RanAway) 
		{
			// This flag makes the message go out only once.
			RanAway=true;
			GameObject.Find("GameManager").SendMessage("TargetRanAway");
		}
		
	}
	public void StopCar()
	{
		CanMove=false;
	}
}

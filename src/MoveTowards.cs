/*
 * Moves straight toward Target at 0.5 units per second, and does nothing while Target is unset or
 * destroyed.
 */
using UnityEngine;

public class MoveTowards : MonoBehaviour {
	public GameObject Target;

	void Start () {
	
	}
	
	void Update () {
		if (Target) {
						transform.position=Vector3.MoveTowards(transform.position,Target.transform.position,0.5f*Time.deltaTime);
				}
	}
}

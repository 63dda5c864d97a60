using UnityEngine;

public class Enemy : MonoBehaviour {
	public bool Alerted;
	public bool Running;

	public void AlertMe()
	{
		Alerted=true;
	}
	// Runs to the target of the MoveTowards on this object, which waits disabled until then.
	public void RunMe()
	{
		Running=true;
		GetComponent<MoveTowards>().enabled=true;
	}
	public void AlerNRun()
	{
		AlertMe();
		RunMe();
	}
}

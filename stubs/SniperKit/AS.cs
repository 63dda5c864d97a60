// Stand-in for the sniper kit's classes (AS_Bullet, AS_BulletHiter, AS_ActionCamera), outside code that
// can't be had here: only the members that src/ and the example call.
using UnityEngine;

public class AS_Bullet : MonoBehaviour
{
}

public class AS_BulletHiter : MonoBehaviour
{
	public GameObject RootObject;
	public AudioClip HitSound;

	// The kit's own share of a hit, which nothing in src/ reads.
	public virtual void OnHit(RaycastHit hit, AS_Bullet bullet)
	{
	}

	public void AddAudio(Vector3 point)
	{
		AudioSource.PlayClipAtPoint(HitSound, point);
	}
}

public class AS_ActionCamera : MonoBehaviour
{
	public bool InAction;

	// Ends the action view.
	public void ClearTarget()
	{
		InAction = false;
	}

	public void SlowmotionNow(float scale, float seconds)
	{
		Time.timeScale = scale;
	}
}

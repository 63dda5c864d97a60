/*
 * Handles bullet hits on a bomb-carrying character by extending AS_BulletHiter. The first hit on a
 * root with a Status, while Explosion is still inactive, hides the character, reports HitHeadOnly
 * and the alert and run messages to GameManager, shows the explosion and destroys the root after 2
 * seconds. Every hit then plays audio, runs the base handling, adds blood and caches the
 * BloodSpread child. SpreadBloodNow shows that blood pool once Health is 0 or less, and
 * SelfExplode does the same explosion with HitHimBefore and a 10-second destroy.
 */
using UnityEngine;

public class Hit_Bomb : AS_BulletHiter 
{
		
	public GameObject BloodSpread;
	
	/// <summary>
	/// Collider object of the latest hit.
	/// </summary>
	GameObject hitObj;
	
	public GameObject[] MyDummySkin;
	public GameObject Explosion;
	
	public int Damage = 100; 
		
override public void OnHit(RaycastHit hit, AS_Bullet bullet)
    {
     
     	// Without a Status on the root, there is no explosion, only sound and blood. Once exploded, a hit only bleeds.
     	if(RootObject.GetComponent<Status>()&&!Explosion.active)
		{
			//Disable All models
			foreach(Renderer renderer in RootObject.GetComponentsInChildren<Renderer>())
			{
				renderer.enabled=false;
			}
			GameObject.Find("GameManager").SendMessage("HitHeadOnly");
			GameObject.Find("GameManager").SendMessage("AlertSelected");
			GameObject.Find("GameManager").SendMessage("RunSelected");					
			
			Explosion.gameObject.SetActive(true);
			
			Destroy(RootObject,2);
		}
		
		
		
		AddAudio(hit.point);
   		base.OnHit(hit,bullet);
		
		// Parented to this object so the blood moves with it.
		GameObject thisBlood=(GameObject)Instantiate(Resources.Load("BloodEffectRam"),hit.point,Quaternion.identity);
		thisBlood.transform.parent=gameObject.transform;
		
		if(RootObject.transform.FindChild("BloodSpread"))
		{
			BloodSpread=RootObject.transform.FindChild("BloodSpread").gameObject;
		}
		
		hitObj=hit.collider.gameObject;
    }
	void SpreadBloodNow()
	{
			//Add bloodspread
		Status thisStatus = RootObject.GetComponent<Status>();
		// Needs a Status on the root and a BloodSpread cached by an earlier OnHit.
		if(thisStatus.Health<=0)
		{
			
			BloodSpread.gameObject.SetActive(true);
			BloodSpread.GetComponent<MeshRenderer>().enabled=true;
			BloodSpread.transform.localScale=new Vector3(0.03f,0.03f,0.03f);
			// Places the pool under this object's x and z while keeping its own height.
			BloodSpread.transform.position=new Vector3(transform.position.x,BloodSpread.transform.position.y,transform.position.z);
			
		}
	}
	void SelfExplode()
	{
		Debug.Log("Explode");
				foreach(Renderer renderer in RootObject.GetComponentsInChildren<Renderer>())
				{
					renderer.enabled=false;
				}
                
				GameObject.Find("GameManager").SendMessage("HitHimBefore");
				GameObject.Find("GameManager").SendMessage("AlertSelected");
				GameObject.Find("GameManager").SendMessage("RunSelected");					
				
				Explosion.gameObject.SetActive(true);
				
				Destroy(RootObject,10);
	}
}

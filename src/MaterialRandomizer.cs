using UnityEngine;

public class MaterialRandomizer : MonoBehaviour 
{
	
	public Material[] MyDresses;	//Array of materials to be applied on the gameobject
	int RandomDress;				//random variable which randomly selects a material to be applied from the MyDresses Array;
	
	
	void  Awake ()
	{
            if (MyDresses.Length > 0)
            {
                RandomDress = Random.Range(0, MyDresses.Length);
                for (var d = 0; d < MyDresses.Length; d++)
                {
                    if (d == RandomDress)
                        gameObject.GetComponent<Renderer>().material = MyDresses[d];

                }

            }
	}
}

/*
 * Holds three groups of characters set in the Inspector. Once FirstShooted runs, it sets
 * FirstShoot and gives each group its reaction: AlertChars get AlertMe, RunChars get RunMe and
 * AlertNRunChars get AlerNRun. AlertEvery only raises the AlertAll flag.
 */
using UnityEngine;

public class AlertManager : MonoBehaviour {
	public GameObject [] AlertChars;
	public GameObject [] RunChars;
	public GameObject [] AlertNRunChars;
	public bool FirstShoot;
	public bool AlertAll;


	void Start () {
		AlertAll=false;
		FirstShoot=false;
	}
	

	void Update () {
	
	}
	public void AlertEvery()
	{
		AlertAll=true;
	}
	void FirstShooted()
	{
		FirstShoot=true;
		AlertSelected();
		RunSelected();
		AlertAndRun();
	}
	void AlertSelected()
	{
		if (AlertChars.Length>0) 
		{
			for(int i=0;i<=AlertChars.Length-1;i++)
			{
				// Objects without an Enemy component are skipped, so the arrays may hold other
				// objects.
				if (AlertChars[i].GetComponent<Enemy>()) 
				{
					AlertChars[i].GetComponent<Enemy>().AlertMe();
				}

			}

		
		}
	}
	void RunSelected()
	{
		if (RunChars.Length>0) 
		{
			for(int i=0;i<=RunChars.Length-1;i++)
			{
				if (RunChars[i].GetComponent<Enemy>()) 
				{
					RunChars[i].GetComponent<Enemy>().RunMe();
				}
			}
		}
	}
	void AlertAndRun()
	{
		if (AlertNRunChars.Length>0) 
		{
			for(int i=0;i<=AlertNRunChars.Length-1;i++)
			{
				if (AlertNRunChars[i].GetComponent<Enemy>()) 
				{
					AlertNRunChars[i].GetComponent<Enemy>().AlerNRun();
				}
			}
		}
	}
}

/*
 * A boss attack that waits startUp seconds, then fires the hazard prefab every midgetRate seconds
 * from one of four gun points, each with equal odds.
 */
using UnityEngine;
using System.Collections;

public class Masterrock : MonoBehaviour 
{
	public float startUp;
	public float midgetRate;
	public GameObject hazard;
	public Transform gun;
	public Transform gun1;
	public Transform gun2;
	public Transform gun3;
	public float angle;

	Quaternion blast = Quaternion.identity;

	void Start () 
	{
		StartCoroutine (MidgetWaves ());
	}
	IEnumerator MidgetWaves()
	{
		yield return new WaitForSeconds (startUp);
		// Loops for as long as the object lives, since destroying it stops its coroutines.
		while (true)
		{
			float choiceofattack = Random.value;
			if (choiceofattack <=0.25)
			{
				// The heading is 180 degrees, facing -z, plus a random spread within ±angle. With
				// angle 20, shots aim between 160 and 200 degrees.
				blast.eulerAngles = new Vector3(0,180 + Random.Range(-angle,angle),0);
				Instantiate (hazard, gun.position,blast);
			} else if (choiceofattack <=0.5){
				blast.eulerAngles = new Vector3(0,180 + Random.Range(-angle,angle),0);
				Instantiate (hazard, gun1.position,blast);
				
			} else if (choiceofattack <=0.75){
				blast.eulerAngles = new Vector3(0,180 + Random.Range(-angle,angle),0);
				Instantiate (hazard, gun2.position,blast);
				
			} else {
				blast.eulerAngles = new Vector3(0,180 + Random.Range(-angle,angle),0);
				Instantiate (hazard, gun3.position,blast);
				
			}
			yield return new WaitForSeconds (midgetRate);
		}
	}
}

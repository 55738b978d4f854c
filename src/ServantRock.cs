/*
 * Enemy firing loop. After startUp seconds, each cycle plays a sound, picks an attack at random,
 * then waits fireRate. Shots leave from gun aimed at 180 degrees yaw plus a random spread of up to
 * angle either way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServantRock : MonoBehaviour
{
	public float startUp;
	public float fireRate;
	public int spamCount;
	public float spamRate;
	public GameObject focushazard;
	public GameObject trihazard;
	public GameObject boomhazard;
	public Transform gun;
	public float angle;
	Quaternion blast = Quaternion.identity;

	void Start ()
	{
		StartCoroutine (SpawnWaves());
	}
	IEnumerator SpawnWaves () {
		yield return new WaitForSeconds (startUp);
		while(true) {
			GetComponent<AudioSource> ().Play ();
			float choiceofattack = Random.value;
			// Random.value below 0.3 gives one boom shot, 0.3 to 0.6 a burst of focus shots, and
			// the rest a burst of tri shots.
			if(choiceofattack < 0.3) { //boom
				blast.eulerAngles = new Vector3 (0, 180 + Random.Range(-angle,angle), 0);
				Instantiate (boomhazard, gun.position, blast);
				// Waits as long as a burst takes; for example, 5 shots at 0.2 s is 1 s, so each
				// attack lasts about the same.
				yield return new WaitForSeconds (spamCount * spamRate); //no spamming
			}
			else if(choiceofattack < 0.6) { //focus
				
				for (int i = 0; i < spamCount; i++) {
					
					blast.eulerAngles = new Vector3 (0, 180 + Random.Range(-angle,angle), 0);
					Instantiate (focushazard, gun.position, blast);
					yield return new WaitForSeconds (spamRate);
				}
			}
			else if(choiceofattack < 1.0f) { //three
				
				for (int i = 0; i < spamCount; i++) {
					blast.eulerAngles = new Vector3 (0, 180 + Random.Range(-angle,angle), 0);
					Instantiate (trihazard, gun.position, blast);
					yield return new WaitForSeconds (spamRate);
				}
			}
			
			yield return new WaitForSeconds (fireRate);
		}
	}
}

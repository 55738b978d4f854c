/*
 * After startWait seconds, either replaces itself with one shot when shoots is set, or fires pairs
 * of shots every fireRate seconds, mirrored about its own yaw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spear : MonoBehaviour
{
	public GameObject shot;
	public int startWait;
	public bool shoots;
	public float fireRate;
	public Transform shotSpawn;
	public float angle;
	Quaternion blast = Quaternion.identity;

	void Start ()
	{

		StartCoroutine (SpawnShots());
	}
		

	IEnumerator SpawnShots()
	{
		yield return new WaitForSeconds (startWait);
		if (shoots == true) {
			Instantiate (shot, transform.position, transform.rotation);
			Destroy (this.gameObject);
		}
		while (true) {
			yield return new WaitForSeconds (fireRate);
			// Both shots share one random offset; for example, angle 30, a roll of 10 and yaw 180
			// give shots at 190 and 170.
			float shootangle = Random.Range (0, angle);
			blast.eulerAngles = new Vector3 (0, transform.eulerAngles.y + shootangle, 0);
			Instantiate (shot, shotSpawn.position, blast);
			blast.eulerAngles = new Vector3 (0, transform.eulerAngles.y - shootangle, 0);
			Instantiate (shot, shotSpawn.position, blast);
		}

	}
}

/*
 * Gun that fires on a fireRate timer. The full version fires three shots at 160, 180 and 200
 * degrees yaw, or at 340, 0 and 20 when friendly. The mini version fires one shot along its own
 * rotation and slowly turns.
 */
using UnityEngine;

public class Ufo : MonoBehaviour
{
	public GameObject shot;
	private Quaternion shotSpawn;
	private Quaternion shotSpawn1;
	private Quaternion shotSpawn2;
	public float curve;
	public float tilt;
	public float fireRate;
	private float nextFire;
	public bool mini;
	public bool friendly;
	void Start ()
	{
		shotSpawn1.eulerAngles = new Vector3 (0, 200, 0);
		shotSpawn.eulerAngles = new Vector3 (0, 180, 0);
		shotSpawn2.eulerAngles = new Vector3 (0, 160, 0);
		if (friendly == true) {
			shotSpawn1.eulerAngles = new Vector3 (0, 20, 0);
			shotSpawn.eulerAngles = new Vector3 (0, 0, 0);
			shotSpawn2.eulerAngles = new Vector3 (0, 340, 0);
		}
	}

	void Update ()
	{

		if (Time.time > nextFire) {
			nextFire = Time.time + fireRate;
			if (mini == false) {
				Instantiate (shot, transform.position, shotSpawn);
				Instantiate (shot, transform.position, shotSpawn1);
				Instantiate (shot, transform.position, shotSpawn2);
			} else {
				Instantiate (shot, transform.position, transform.rotation);
			}
			GetComponent<AudioSource>().Play ();
		}
		if (mini == true) {
			// Turn speed is drawn again each frame, between zero and tilt degrees per second.
			transform.Rotate (0, Time.deltaTime * tilt * Random.value, 0);
		}
	}
}

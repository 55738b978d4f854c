/*
 * Tumbles its object about all three axes at one speed, picked once at start between tumblemin and
 * tumblemax, in degrees per second.
 */
using UnityEngine;

public class RandomRotator : MonoBehaviour
{

	public float tumblemin;
	public float tumblemax;
	private float speed;

	void Start ()
	{
		speed = Random.Range(tumblemin, tumblemax);
	}

	void Update ()
	{
		transform.Rotate (new Vector3 (0, 0, speed) * Time.deltaTime);
		transform.Rotate (new Vector3 (0, speed, 0) * Time.deltaTime);
		transform.Rotate (new Vector3 (speed, 0, 0) * Time.deltaTime);
	}
}

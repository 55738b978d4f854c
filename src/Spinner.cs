/*
 * Moves its object forward at risespeed and right at runspeed along world axes, while spinning
 * about Y at a random rate between -spinspeed and spinspeed.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
	public float spinspeed;
	public float runspeed;
	public float risespeed;
	private float spinspeeder;

	void Start ()
	{
		spinspeeder = Random.Range(-spinspeed, spinspeed);
	}

	void Update ()
	{
		transform.Rotate (new Vector3 (0, spinspeeder, 0) * Time.deltaTime);
		transform.position += Vector3.forward * risespeed * Time.deltaTime;
		transform.position += Vector3.right * runspeed * Time.deltaTime;

	}
}

/*
 * Launches the rigidbody forward at speed once when it starts, and it then coasts.
 */
using UnityEngine;

public class Bolt : MonoBehaviour 
{
	public float speed;
	// Use this for initialization


	void Start () 
	{
		GetComponent<Rigidbody> ().velocity = transform.forward * speed;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	
	}
}

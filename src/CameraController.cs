/*
 * Keeps the camera at the offset from playa it had at start, updating after movement each frame.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public GameObject playa;
	private Vector3 offset;
	// Use this for initialization
	void Start () 
	{
		offset = transform.position - playa.transform.position;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
	transform.position = playa.transform.position + offset;
	}
}

/*
 * Turns the object once at start to face the world point under the mouse, on its own height plane.
 */
using UnityEngine;

public class Following : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		Vector3 mousePos = Input.mousePosition;
		mousePos.z = -(transform.position.y - Camera.main.transform.position.y);

		Vector3 worldPos = Camera.main.ScreenToWorldPoint (mousePos);
		transform.LookAt (worldPos);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

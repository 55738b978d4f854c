/*
 * Moves forward at movementSpeed units per second, scaled by deltaTime so speed does not depend on
 * frame rate.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour
{
	public float movementSpeed;

	void Start () {
	}

	void Update () {
		transform.position += transform.forward * Time.deltaTime * movementSpeed;
	}
}

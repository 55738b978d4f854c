/*
 * Destroys whatever enters this trigger unless it is tagged Hazard or Player.
 */
using UnityEngine;

public class Bound : MonoBehaviour 
{
	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Hazard" && other.tag != "Player" )
		{
			Destroy (other.gameObject);
		}

	}
}

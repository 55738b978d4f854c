/*
 * Destroys itself and whatever it touches, except objects tagged Boundary, spawning an explosion
 * at its own position and a second one at a Player-tagged target.
 */
using UnityEngine;

public class Power : MonoBehaviour
{
	public GameObject explosion;
	public GameObject playerExplosion;
	public GameObject player;
	public Player a;

	void Start ()
	{
		a = gameObject.GetComponent<Player>();

	}

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Boundary")
		{
			return;
		}
		Instantiate (explosion, transform.position, transform.rotation);
		if (other.tag == "Player")
		{
			Instantiate (playerExplosion, other.transform.position, other.transform.rotation);
		}

		Destroy (other.gameObject);
		Destroy (gameObject);
	}
}

/*
 * Unless single is set, fires three shots, at its yaw and at plus and minus angle from it, then
 * removes itself.
 */
using UnityEngine;

public class TriShot : MonoBehaviour
{
	public GameObject shot;
	public float angle;
	public bool focus;
	public bool single;
	private Transform target;

	Quaternion blast = Quaternion.identity;

	void Start ()
	{
		// focus first turns the spawner toward the Player-tagged object, so the middle shot heads
		// at the player; with no player found it keeps its spawn rotation.
		if (focus) {
			GameObject player = GameObject.FindWithTag ("Player");
			if (player != null) {
				target = player.transform;
			}
			
			if (target != null) {
				transform.LookAt(target);
			}
		}
		if (single) {

		} else {
			blast.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
			Instantiate (shot, transform.position, blast);
			blast.eulerAngles = new Vector3 (0, transform.eulerAngles.y + angle, 0);
			Instantiate (shot, transform.position, blast);
			blast.eulerAngles = new Vector3 (0, transform.eulerAngles.y - angle, 0);
			Instantiate (shot, transform.position, blast);
			Destroy (this.gameObject);
		}
	}
}

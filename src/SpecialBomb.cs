/*
 * Spawns a full ring of shots from its position every rate seconds, without end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialBomb : MonoBehaviour
{
	public GameObject shot;
	public int span;
	public float rate;
	public bool truer;
	Quaternion blast = Quaternion.identity;
	void Start () {
		blast.eulerAngles = new Vector3 (90,0,0);
		StartCoroutine (LazerExplosion());
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator LazerExplosion () {
		while(true){
			float offset = Random.Range (0,360);
			// span is the gap in degrees and must be nonzero; 360/span is integer division, so
			// span 30 gives 12 shots and span 50 gives 7 with a wider last gap.
			for (int i = 0; i < 360/span; i++) {
				// truer locks the ring to the bomb's own yaw; otherwise each ring gets a new
				// random offset.
				if (truer == true) {
					blast.eulerAngles = new Vector3 (0, i * span + transform.rotation.eulerAngles.y, 0);
				} else {
					blast.eulerAngles = new Vector3 (0, i * span + offset, 0);
				}
				Instantiate (shot, transform.position, blast);
			}
			yield return new WaitForSeconds (rate);
		}
	}


}

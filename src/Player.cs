/*
 * Drives the player ship. Update fires four copies of the current shot prefab and drops bombs,
 * FixedUpdate sets the rigidbody velocity from input, and OnTriggerEnter handles deaths, hazard
 * hits and power-up pickups by object name. Each timed pickup cancels pending Invokes, changes
 * blazeRate, speeder, shot, scale or time scale, and schedules Reset. Reset restores those values
 * from fireRate and speed. SetLives and SetBombs push the counts to UI text, and SetLives can end
 * the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
	
	public int lives;
	public int playerbombs;
	public float speed;
	/// <summary>
	/// Base seconds between volleys; blazeRate is the working copy that pickups change and Reset
	/// restores from this.
	/// </summary>
	public float fireRate;
	public float bombRate;
	public float hphitRate;
	public GameObject bomb;
	public GameObject playerExplosion;
	public GameController GameController;
	public AudioSource PowerAudio;
	public Text counter;
	public Text bombcounter;
	public Transform shotSpawn;
	public Transform shotSpawn1;
	public Transform shotSpawn2;
	public Transform shotSpawn3;
	public GameObject lazer;
	public GameObject lazerSnipe;
	public GameObject lazerTrap;
	public GameObject lazerBomb;
	public GameObject turret;
	public GameObject turret2;

	public GameObject White;
	public GameObject Red;
	public GameObject Cyan;
	public GameObject Yellow;
	public GameObject Green;
	public GameObject Blue;
	public GameObject Purple;
	/// <summary>
	/// Chooses what a white pickup gives: one life and one bomb when true, two bombs otherwise.
	/// </summary>
	public bool Cube;
	private GameObject shot;

	private float nextFire;
	private float nextBomb;
	private float nextHphit;
	private float blazeRate;
	/// <summary>
	/// Working movement speed, copied from speed by Reset and doubled by the cyan pickup.
	/// </summary>
	private float speeder;

	void Start ()
	{
		SetLives ();
		SetBombs ();
		Reset ();
	}
	void Reset () {
		blazeRate = fireRate;
		speeder = speed;
		transform.localScale = new Vector3 (1F, 1F, 1F);
		Time.timeScale = 1;
		// Keeps the physics step a fixed share of scaled time: 0.02 s at timeScale 1, and 0.01 s
		// at the blue power's 0.5.
		Time.fixedDeltaTime = 0.02F * Time.timeScale;
		shot = lazer;
		ColorUp (White);
		
	}

	void Update ()
	{
		// Time.time follows timeScale, so while the blue power runs, volleys come half as often in
		// real seconds.
		if (Input.GetButton ("Fire1") && Time.time > nextFire) {
			nextFire = Time.time + blazeRate;
			Instantiate (shot, shotSpawn.position, Quaternion.identity);
			Instantiate (shot, shotSpawn1.position, Quaternion.identity);
			Instantiate (shot, shotSpawn2.position, Quaternion.identity);
			Instantiate (shot, shotSpawn3.position, Quaternion.identity);
			GetComponent<AudioSource> ().Play ();
		}

		if (Input.GetButton ("Fire2") && Time.time > nextBomb && playerbombs > 0) {
			nextBomb = Time.time + bombRate;
			playerbombs--;
			SetBombs ();
			Instantiate (bomb, transform.position, Quaternion.identity);
		}
	}

	void FixedUpdate ()
	{
		float moveHorizontal = Input.GetAxis ("Horizontal");
		float moveVertical = Input.GetAxis ("Vertical"); 

		Vector3 movement = new Vector3 (moveHorizontal, 0.0f, moveVertical);
		// Each axis runs from -1 to 1, so with speeder 10, full diagonal input gives a speed of
		// about 14.1.
		GetComponent<Rigidbody> ().velocity = movement * speeder;

	}

	void OnTriggerEnter (Collider other) {
		
		if (other.name == "Wall" || other.name == "Octagon" || other.name == "Octagon(Clone)") {
			Instantiate (playerExplosion, transform.position, transform.rotation);
			gameObject.SetActive (false);
			lives = 0;
			SetLives ();
			nextHphit = Time.time + hphitRate; //makes it so you died instantly and cant get hit while a bomb kills you
			Instantiate (bomb, transform.position, Quaternion.identity);
		}

		// Hits inside the nextHphit window are ignored.
		if (other.tag == "Hazard" && Time.time > nextHphit) {
			Instantiate (bomb, transform.position, Quaternion.identity);
			Instantiate (playerExplosion, transform.position, transform.rotation);
			// With lives at 1 the ship is hidden, and the decrement below brings lives to 0, which
			// makes SetLives end the game.
			if (lives <= 1){
				gameObject.SetActive (false);
			}
			lives = lives - 1;
			SetLives ();
			nextHphit = Time.time + hphitRate;
		}
		if (other.name == "Tetrahedron Green" || other.name == "Tetrahedron Green(Clone)") { //green halfs firerate
			// CancelInvoke drops every pending Reset and turret placement, but the older effect
			// stays applied underneath; for example, green then yellow turns blazeRate 0.2 into
			// 0.05 until the yellow Reset.
			CancelInvoke ();
			PowerAudio.Play ();
			ColorUp (Green);
			blazeRate = blazeRate / 2f;
			Invoke ("Reset", 5);
			Destroy (other.gameObject);
		}
		if (other.name == "Tetrahedron Blue" || other.name == "Tetrahedron Blue(Clone)") { //blue slows down time
			CancelInvoke ();
			PowerAudio.Play ();
			ColorUp (Blue);
			Time.timeScale = .5f;
			Time.fixedDeltaTime = 0.02F * Time.timeScale;
			Invoke ("Reset", 10); 
			Destroy (other.gameObject);
		}
		if (other.name == "Tetrahedron Purple" || other.name == "Tetrahedron Purple(Clone)") { //purple lazers
			CancelInvoke ();
			PowerAudio.Play ();
			ColorUp (Purple);
			blazeRate = blazeRate * 2;
			shot = lazerSnipe;
			Invoke ("Reset", 5); 
			Destroy (other.gameObject);
		}
		if (other.name == "Tetrahedron Yellow" || other.name == "Tetrahedron Yellow(Clone)") {
			CancelInvoke ();
			PowerAudio.Play ();
			ColorUp (Yellow);
			blazeRate = blazeRate / 2f;
			shot = lazerTrap;
			Invoke ("Reset", 3);
			Destroy (other.gameObject);
		}
		if (other.name == "Tetrahedron Cyan" || other.name == "Tetrahedron Cyan(Clone)") { //cyan shrinks you
			CancelInvoke ();
			PowerAudio.Play ();
			ColorUp (Cyan);
			transform.localScale = new Vector3 (0.75F, 0.75F, 0.75F);
			speeder = speeder * 2;
			Invoke ("Reset", 10);
			Destroy (other.gameObject);
		}
		if (other.name == "Tetrahedron Red" || other.name == "Tetrahedron Red(Clone)") { //red buff gives turrets
			
			CancelInvoke ();
			PowerAudio.Play ();
			ColorUp (Red);
			// Turret and Reset share the 3 s delay, so another timed pickup before then cancels
			// the turret.
			Invoke ("PlaceTurret", 3);
			Invoke ("Reset", 3);
			Destroy (other.gameObject);
		}
		if (other.name == "Tetrahedron WHITE" || other.name == "Tetrahedron WHITE(Clone)") { //white adds more lives and bombs
			// White pickups cancel no timers and change no color, so a running power keeps going.
			if (Cube == true) {
				lives++;
				playerbombs++;
			} else {
				playerbombs++;
				playerbombs++;
			}
			SetLives ();
			SetBombs ();
			Destroy (other.gameObject);
		}

		if (other.name == "Icosahedron Red" || other.name == "Icosahedron Red(Clone)") {
			
			CancelInvoke ();
			PowerAudio.Play ();
			ColorUp (Red);
			Invoke ("PlaceTurret2", 3);
			Invoke ("Reset", 6);
			Destroy (other.gameObject);
		}
		if (other.name == "Icosahedron Green" || other.name == "Icosahedron Green(Clone)") {
			CancelInvoke ();
			PowerAudio.Play ();
			ColorUp (Green);
			shot = lazerBomb;
			Invoke ("Reset", 10);
			Destroy (other.gameObject);
		}
	}



	/// <summary>
	/// True once the immunity window set by a hit or wall death has passed.
	/// </summary>
	public bool CanBeHit() {
		if (Time.time > nextHphit) {
			return (true);
		} else {
			return(false);
		}
	}
	void PlaceTurret () {
		Instantiate (turret, transform.position, Quaternion.identity);
	}
	void PlaceTurret2 () {
		Instantiate (turret2, transform.position, Quaternion.identity);
	}

	/// <summary>
	/// Flashes white then grey, 0.4 s per step, so times 3 takes 1.2 s.
	/// </summary>
	IEnumerator HitRecovery(float times) {
		for (int i = 0; i < times; i++) {
			GetComponent<Renderer>().material.color = Color.white;
			yield return new WaitForSeconds (.2f);
			GetComponent<Renderer>().material.color = Color.grey;
			yield return new WaitForSeconds (.2f);
		}
	}
	/// <summary>
	/// All seven indicators go off before the chosen one goes on, so only that one stays visible.
	/// </summary>
	public void ColorUp(GameObject color) {
		Red.SetActive(false);
		Cyan.SetActive(false);
		Yellow.SetActive(false);
		Green.SetActive(false);
		Blue.SetActive(false);
		Purple.SetActive(false);
		White.SetActive(false);

		color.SetActive(true);

	}

	public void SetLives() {
		counter.text = lives.ToString ();
		// Only exactly zero ends the game; this runs from Start too, so starting lives of 0 ends
		// it at once.
		if (lives == 0) {
			this.GameController.EndGame(); 	
		}
	}
	public void SetBombs() {
		bombcounter.text = playerbombs.ToString ();
	}

}

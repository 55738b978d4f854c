/*
 * Gives an enemy a pool of lives that Lazer hits drain, where each hit's damage is the shot's Y
 * scale. At start it finds the GameController by tag, then reports points on a kill and sets or
 * clears the controller's bossBattle flag.
 */
using UnityEngine;

public class DestroyByContact : MonoBehaviour 
{
	public GameObject explosion;
	public GameObject killexplosion;
	public GameObject deathmode;
	public float lives;
	public int points;
	public string type;
	

	private GameController gameController;
	// Use this for initialization
	void Start () 
	{

		GameObject gameControllerObject = GameObject.FindWithTag ("GameController");
		if (gameControllerObject != null) 
		{
			gameController = gameControllerObject.GetComponent <GameController>();
		}
		if (type == "Boss") 
		{
			// Bosses get 10 extra lives per wave, so on wave 20 a boss set to 50 starts with 250.
			lives+=gameController.wavenum*10;
			gameController.bossBattle = true;
		}

	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	public void DeathMode()
	{
		Instantiate (killexplosion, transform.position,transform.rotation);
		Instantiate (deathmode,transform.position,transform.rotation);
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Lazer") 
		{
			float value = other.transform.localScale.y;
			// A hit at least as large as the remaining lives kills, so lives 2 and scale 3 destroy
			// both the enemy and the shot.
			if (lives <= value) 
			{
				Instantiate (killexplosion, transform.position,transform.rotation);
				gameController.Addscore(points);
				if (type == "Boss")
				{
					gameController.bossBattle = false;
				}
					Destroy(gameObject);
					Destroy(other.gameObject);
			} 
			else 
			{
				lives = lives - value;
				Destroy(other.gameObject);
				Instantiate (explosion, transform.position,transform.rotation);
			}
		}
		// Touching an object tagged the same as type replaces this enemy with the deathmode
		// prefab.
		if (other.tag == type) 
		{
			Instantiate (deathmode,transform.position,transform.rotation);
			Destroy (this.gameObject);

		}
		if (other.tag == "Player" && type == "Boss") 
		{	
			other.gameObject.SetActive(false);
		}
	}
}

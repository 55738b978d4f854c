/*
 * Runs a match. A coroutine types out a get-ready alert, then spawns edge hazards, shape enemies
 * and power-ups wave by wave, and every tenth wave brings the Octagon boss instead. Each choice
 * compares Random.value against fixed thresholds or inspector chance fields, and which kinds can
 * appear depends on wavenum. Enemies report kills through Addscore and set bossBattle, which the
 * boss wave polls. EndGame stops further waves and loads the menu three seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
	public GameObject Lhazard;
	public GameObject Rhazard;
	public GameObject Uhazard;
	public GameObject Dhazard;
	
	public GameObject LHEXhazard;
	public GameObject RHEXhazard;
	public GameObject UHEXhazard;
	public GameObject DHEXhazard;

	public GameObject REDshazard;
	public GameObject REDthazard;
	public GameObject REDphazard;
	public GameObject BLUEhhazard;
	
	public GameObject Octagon;
	
	public GameObject powerGreen;
	public GameObject powerBlue;
	public GameObject powerPurple;
	public GameObject powerYellow;
	public GameObject powerCyan;
	public GameObject powerRed;
	public GameObject powerWHITE;

	public GameObject powerRed2;
	public GameObject powerGreen2;

	/// <summary>
	/// REDschance decides whether a shape enemy spawns at all. The other three are cumulative
	/// thresholds on a second roll, tested BLUEh first, then REDp, then REDt.
	/// </summary>
	public float REDschance;
	public float REDtchance;
	public float REDpchance;

	public float BLUEhchance;

	public float powerChance;
	public float power2Chance;

	public float HEXChance; 

	/// <summary>
	/// Half-extents of each spawn area. Edge hazards enter at +x, -x, -z or +z, with the other
	/// coordinate random within the extent.
	/// </summary>
	public Vector3 spawnhazards;
	public Vector3 spawnHEXhazards;
	public Vector3 spawnREDhazards;
	public Vector3 spawnPower;

	/// <summary>
	/// Base number of spawns in a normal wave, raised by one after every wave.
	/// </summary>
	public int hazardCount;
	public float spawnWait;
	public float startWait;
	public float waveWait;
	/// <summary>
	/// First wave number, also added to every normal wave's spawn count.
	/// </summary>
	public int wavestart;

	public int score;
	public Text count;
	public Text alertScreen;

	/// <summary>
	/// A boss's DestroyByContact sets this when the boss starts and clears it when the boss dies,
	/// and the boss wave keeps spawning while it is true.
	/// </summary>
	public bool bossBattle;

	private bool gameOn;

	public string alertText;

	private float chooser;

	/// <summary>
	/// Current wave. It is public so that bosses can scale their lives by it.
	/// </summary>
	public int wavenum;

	private Vector3 spawnPosition;

	public AudioSource TypeAudio;
	
	/// <summary>
	/// Start launches the coroutine before showing the score and alert, but the coroutine first
	/// waits half a second, so the initial alertText is shown before the typing begins.
	/// </summary>
	void Start ()
	{
		wavenum = wavestart;
		gameOn = true;
		StartCoroutine (SpawnWaves ());
		SetScore ();
		SetAlert (alertText);
	}
	IEnumerator SpawnWaves()
	{
		yield return new WaitForSeconds(0.5f);

		TypeAudio.Play ();

		// Builds GET READY! one letter every 0.1 s, holds it for 1.7 s and then clears it.
		SetAlert ("G");
		yield return new WaitForSeconds(0.1f);
		SetAlert ("GE");
		yield return new WaitForSeconds(0.1f);
		SetAlert ("GET");
		yield return new WaitForSeconds(0.1f);
		SetAlert ("GET R");
		yield return new WaitForSeconds(0.1f);
		SetAlert ("GET RE");
		yield return new WaitForSeconds(0.1f);
		SetAlert ("GET REA");
		yield return new WaitForSeconds(0.1f);
		SetAlert ("GET READ");
		yield return new WaitForSeconds(0.1f);
		SetAlert ("GET READY");
		yield return new WaitForSeconds(0.1f);
		SetAlert ("GET READY!");
		yield return new WaitForSeconds (1.7f);
		SetAlert (string.Empty);

		// gameOn is checked only between waves, so after EndGame the current wave still finishes.
		while (gameOn)

		{


			// With wavestart 1, the first boss comes on wave 10. Wave 0 would also count as a boss
			// wave.
			if (wavenum%10==0)
			{
				Instantiate(Octagon, transform.position,transform.rotation);
				yield return new WaitForSeconds (8.0f);
				// After the 8 s pause, this loop runs only if the boss has set bossBattle, and it
				// checks the flag again after each spawn.
				while(bossBattle)
				{

					Quaternion spawnRotation = Quaternion.identity;
					chooser = Random.value;

					// Four equal quarters of the roll pick an edge: Lhazard from +x, Rhazard from
					// -x, Uhazard from -z, Dhazard from +z.
					if (chooser <=0.25)
					{
						spawnPosition = new Vector3 (spawnhazards.x, spawnhazards.y, Random.Range(-spawnhazards.z,spawnhazards.z));
						Instantiate (Lhazard, spawnPosition, spawnRotation);
					} else if (chooser <= 0.5)
					{
						spawnPosition = new Vector3 (-spawnhazards.x, spawnhazards.y, Random.Range(-spawnhazards.z,spawnhazards.z));
						Instantiate (Rhazard, spawnPosition, spawnRotation);
					}else if (chooser <=0.75)
					{
						spawnPosition = new Vector3 (Random.Range(-spawnhazards.x,spawnhazards.x),spawnhazards.y,-spawnhazards.z);
						Instantiate (Uhazard, spawnPosition, spawnRotation);
					}else 
					{
						spawnPosition = new Vector3 (Random.Range(-spawnhazards.x,spawnhazards.x), spawnhazards.y, spawnhazards.z);
						Instantiate (Dhazard, spawnPosition, spawnRotation);
					}
					// During a boss, edge hazards arrive at a quarter of the normal-wave rate.
					yield return new WaitForSeconds (spawnWait*4);
				}
				// Once bossBattle clears, a white power-up appears at this controller's position.
				Instantiate(powerWHITE, transform.position,transform.rotation);
			} else
			{
				// With hazardCount 5 and wavestart 1, the first wave makes 6 spawn rounds, and
				// each later wave makes one more.
				for (int i = 0; i < hazardCount + wavestart; i++)
				{
					
					Quaternion spawnRotation = Quaternion.identity;
					chooser = Random.value;
					if (chooser <=0.25)
					{
						spawnPosition = new Vector3 (spawnhazards.x, spawnhazards.y, Random.Range(-spawnhazards.z,spawnhazards.z));
						Instantiate (Lhazard, spawnPosition, spawnRotation);
					} else if (chooser <= 0.5)
					{
						spawnPosition = new Vector3 (-spawnhazards.x, spawnhazards.y, Random.Range(-spawnhazards.z,spawnhazards.z));
						Instantiate (Rhazard, spawnPosition, spawnRotation);
					}else if (chooser <=0.75)
					{
						spawnPosition = new Vector3 (Random.Range(-spawnhazards.x,spawnhazards.x),spawnhazards.y,-spawnhazards.z);
						Instantiate (Uhazard, spawnPosition, spawnRotation);
					}else 
					{
						spawnPosition = new Vector3 (Random.Range(-spawnhazards.x,spawnhazards.x), spawnhazards.y, spawnhazards.z);
						Instantiate (Dhazard, spawnPosition, spawnRotation);
					}

					// From wave 7 on, a fresh roll has four 1% bands, one per HEX hazard edge, so
					// about 4% of rounds add one.
					if (wavenum > 6)
					{
						chooser = Random.value;
						if (chooser <=0.01)
						{
							spawnPosition = new Vector3 (spawnHEXhazards.x, spawnHEXhazards.y, Random.Range(-spawnHEXhazards.z,spawnHEXhazards.z));
							Instantiate (LHEXhazard, spawnPosition, spawnRotation);
						} else if (chooser <= 0.02)
						{
							spawnPosition = new Vector3 (-spawnHEXhazards.x, spawnHEXhazards.y, Random.Range(-spawnHEXhazards.z,spawnHEXhazards.z));
							Instantiate (RHEXhazard, spawnPosition, spawnRotation);
						}else if (chooser <=0.03)
						{
							spawnPosition = new Vector3 (Random.Range(-spawnHEXhazards.x,spawnHEXhazards.x),spawnHEXhazards.y,-spawnHEXhazards.z);
							Instantiate (UHEXhazard, spawnPosition, spawnRotation);
						}else if (chooser <=0.04)
						{
							spawnPosition = new Vector3 (Random.Range(-spawnHEXhazards.x,spawnHEXhazards.x), spawnHEXhazards.y, spawnHEXhazards.z);
							Instantiate (DHEXhazard, spawnPosition, spawnRotation);
						}
					}
					// Shape enemies appear anywhere inside the spawnREDhazards box, not at an
					// edge.
					chooser = Random.value;
					if (chooser <= REDschance) 
					{
						spawnPosition = new Vector3 (Random.Range(-spawnREDhazards.x,spawnREDhazards.x), spawnREDhazards.y, Random.Range(-spawnREDhazards.z,spawnREDhazards.z));
							chooser = Random.value;
						// With BLUEh 0.05, REDp 0.2 and REDt 0.5, rolls up to 0.05 give BLUEh
						// (only after wave 30), up to 0.2 give REDp (only after wave 5), up to 0.5
						// give REDt, and the rest give REDs. A blocked band spawns nothing and
						// does not fall through to the next.
						if (chooser<=BLUEhchance) 
						{
							if (wavenum>30)
							{
							Instantiate (BLUEhhazard, spawnPosition, spawnRotation);		
							}
						} 
						else if (chooser <= REDpchance)
						{
							if (wavenum>5)
							{
							Instantiate (REDphazard, spawnPosition, spawnRotation);
							}
						}
						else if (chooser <= REDtchance)
						{
							Instantiate (REDthazard, spawnPosition, spawnRotation);
						} else 
						{
							Instantiate (REDshazard, spawnPosition, spawnRotation);
						}
					}
					// Power-ups start after wave 3, and the six colours split a second roll into
					// sixths.
					if (wavenum > 3)
					{
						chooser = Random.value;
						if (chooser<=powerChance) 
						{
						spawnPosition = new Vector3 (Random.Range(-spawnPower.x,spawnPower.x), spawnPower.y, Random.Range(-spawnPower.z,spawnPower.z));
						chooser = Random.value;
							if (chooser<= 0.167) 
							{
								Instantiate (powerGreen, spawnPosition, spawnRotation);
							} 
							else if (chooser <=0.333)
							{
								Instantiate (powerBlue, spawnPosition, spawnRotation);
							}
							else if (chooser <=0.5)
							{
								Instantiate (powerYellow, spawnPosition, spawnRotation);
							}			
							else if (chooser <=0.667)
							{
								Instantiate (powerRed, spawnPosition, spawnRotation);
							}
							else if (chooser <=0.833)
							{
								Instantiate (powerCyan, spawnPosition, spawnRotation);
							}
							else 
							{
								Instantiate (powerPurple, spawnPosition, spawnRotation);
							}	
						}
					}
					// After wave 30, another roll can add a Red2 or Green2 power-up, with even
					// odds between them.
					if (wavenum >30)
					{
						chooser = Random.value;
						if (chooser<=power2Chance) 
						{
							spawnPosition = new Vector3 (Random.Range(-spawnPower.x,spawnPower.x), spawnPower.y, Random.Range(-spawnPower.z,spawnPower.z));
							chooser = Random.value;
							if (chooser <= 0.5)
							{
								Instantiate (powerRed2, spawnPosition, spawnRotation);
							}
							else 
							{
								Instantiate(powerGreen2,spawnPosition,spawnRotation);
							}
						}
					}
					yield return new WaitForSeconds (spawnWait);
				}
			}
			// hazardCount also rises after boss waves, so the wave after a boss has two more
			// spawns than the wave before it.
			wavenum++;
			hazardCount++;
			yield return new WaitForSeconds (waveWait);
		}
	}
	
	/// <summary>
	/// Enemies call this on a kill. It adds the points and refreshes the counter text.
	/// </summary>
	public void Addscore (int newScoreValue)
	{
		score += newScoreValue;
		SetScore ();
	}
	
	void SetScore ()
	{
		count.text = score.ToString();
	}
	/// <summary>
	/// Keeps alertText in step with the text on screen.
	/// </summary>
	void SetAlert (string t)
	{
		alertText = t;
		alertScreen.text = alertText;
	}
	
	/// <summary>
	/// Shows a grey GAME OVER!, stops later waves and schedules Restart, which loads the Menu scene
	/// three seconds later.
	/// </summary>
	public void EndGame ()
	{
		SetAlert ("GAME OVER!");
		alertScreen.color = Color.grey;
		gameOn = false;
		Invoke ("Restart",3.0f);

	}
	void Restart()
	{
		Application.LoadLevel ("Menu");
	}
}

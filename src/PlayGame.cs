/*
 * Play loads the Neon scene, and nothing else here runs on its own.
 */
using UnityEngine;

public class PlayGame : MonoBehaviour
{
	void Start () {
	}
	void Update ()
	{
	}
	public void Play()
	{
		Application.LoadLevel ("Neon");
	}
}

/*
 * Tints this object's renderer material with leColor once at start.
 */
using UnityEngine;

public class ColorSwitch : MonoBehaviour {
	public Color leColor;
	// Use this for initialization
	void Start () 
	{
		GetComponent<Renderer> ().material.color = leColor;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Provides a component whose start and per-frame hooks do nothing.
 */
using UnityEngine;

public class InternetCheck : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}

using UnityEngine;

/// <summary>
/// Holds no state and no behaviour, only empty Unity callbacks.
/// </summary>
public class Transtation : MonoBehaviour {

	// Use this for initialization
	void Start () {
    
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

/*
 * Holds an inspector-assigned GameObject array for other scripts to read.
 */
using UnityEngine;

public class GameObjectReference : MonoBehaviour {

  public GameObject[] gameObjects;

}

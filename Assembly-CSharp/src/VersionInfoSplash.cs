/*
 * Shows a version label, waits timeTowait seconds of scaled time, then loads the scene at build
 * index sceneNumber.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class VersionInfoSplash : MonoBehaviour
{


	public Text version;
	private float time;
	public float timeTowait = 5f;
	public int sceneNumber = 1;

	public void Start()
	{
		version.text = "v0.3";
		StartCoroutine(LoadGame());
	}

	IEnumerator LoadGame()
	{
		while (time < timeTowait)
		{
			time += Time.deltaTime;
			yield return 0;
		}
		SceneManager.LoadScene(sceneNumber);
	}
}

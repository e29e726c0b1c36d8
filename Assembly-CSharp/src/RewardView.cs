/*
 * Highlights the current reward slot when enabled and scrolls the strip to the end nearer that
 * slot; OnClaim hands off to RewardManager.
 */
using UnityEngine;

using UnityEngine.UI;

public class RewardView : MonoBehaviour
{
	public GameObject[] goSelecteds;
	public ScrollRect scrollRect;
	void OnEnable()
	{
		SetView ();
	}
	void SetView()
	{
		for(int i = 0;i<goSelecteds.Length;i++)
		{
			goSelecteds [i].SetActive(false);
		}
		goSelecteds [GameData.Instance.RewardIndex].SetActive(true);
		// Integer half: with 7 slots, index 3 scrolls left and index 4 scrolls right.
		if(GameData.Instance.RewardIndex<=goSelecteds.Length/2)
		{
			scrollRect.horizontalNormalizedPosition = 0;
		}
		else
		{
			scrollRect.horizontalNormalizedPosition = 1;
		}
	}

	public void OnClaim()
	{
		RewardManager.Instance.GiveReward ();
	} 
}

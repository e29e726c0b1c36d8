using System;
using UnityEngine;

/// <summary>
/// Daily reward: once a day has passed since the last claim, the reward view opens; claiming
/// pays the coins of the current day and moves on to the next day, back to the first after the
/// last.
/// </summary>
public class RewardManager : MonoBehaviour
{
    public static RewardManager Instance;

    // Coins paid on each day of the round, one entry per day shown in the reward view.
    public int[] rewardCoins;

    void Awake()
    {
        Instance = this;
    }

    public void CheckForReward()
    {
        DateTime lastRewardDate = GameData.Instance.LastRewardDate;
        // Stores the date read: with none saved yet it reads as now, so a first start begins the
        // day count there.
        GameData.Instance.LastRewardDate = lastRewardDate;
        if ((DateTime.Now - lastRewardDate).TotalDays >= 1)
        {
            UIManager.instance.rewardView.gameObject.SetActive(true);
        }
    }

    public void GiveReward()
    {
        int index = GameData.Instance.RewardIndex;
        CardDatabase.instance.Coins += rewardCoins[index];
        CardDatabase.instance.SaveOtherGameData();
        GameData.Instance.RewardIndex = (index + 1) % rewardCoins.Length;
        GameData.Instance.LastRewardDate = DateTime.Now;
        UIManager.instance.rewardView.gameObject.SetActive(false);
        UIManager.instance.Show("THANK YOU", "YOU GOT " + rewardCoins[index] + " COINS.", () => { }, "OK");
    }
}

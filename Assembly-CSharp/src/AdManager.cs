using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Video ads over Unity Ads. Each kind of ad has its own placement; a watched ad (one that played
/// to its end) is announced through the kind's static event, a skipped or failed one only logged.
/// </summary>
public class AdManager : MonoBehaviour
{
    public delegate void OnVideoAdWatched();
    public static event OnVideoAdWatched onRewardedVideoAdWatched;
    public static event OnVideoAdWatched onNonSkippableVideoAdWatched;

    public static AdManager Instance;

    public string gameId;
    public string rewardedVideoPlacementId = "rewardedVideo";
    public string nonSkippableVideoPlacementId = "nonSkippableVideo";

    void Awake()
    {
        Instance = this;
        Advertisement.Initialize(gameId);
    }

    public bool IsRewardedVideoAdAvailable()
    {
        return Advertisement.IsReady(rewardedVideoPlacementId);
    }

    public void ShowRewardedVideoAd()
    {
        Advertisement.Show(rewardedVideoPlacementId, new ShowOptions { resultCallback = HandleRewardedVideoResult });
    }

    public bool IsNonSkippableVideoAdAvailable()
    {
        return Advertisement.IsReady(nonSkippableVideoPlacementId);
    }

    public void ShowNonSkippableVideoAd()
    {
        Advertisement.Show(nonSkippableVideoPlacementId, new ShowOptions { resultCallback = HandleNonSkippableVideoResult });
    }

    void HandleRewardedVideoResult(ShowResult result)
    {
        Debug.Log("Rewarded video ad : " + result);
        if (result == ShowResult.Finished && onRewardedVideoAdWatched != null)
        {
            onRewardedVideoAdWatched();
        }
    }

    void HandleNonSkippableVideoResult(ShowResult result)
    {
        Debug.Log("Non skippable video ad : " + result);
        if (result == ShowResult.Finished && onNonSkippableVideoAdWatched != null)
        {
            onNonSkippableVideoAdWatched();
        }
    }
}

/*
 * Connects the game to Facebook through the Facebook SDK, started in Awake. A successful login
 * stores the account's user id in GameData, marks the player as connected in CardDatabase and
 * saves that data. A successful link share or app request adds rewardCoins to the coins and shows
 * a thank-you dialog. A cancelled or failed result from any of the three is only logged and
 * changes nothing.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook: signing in connects the player's game data to the Facebook account; sharing posts a
/// link to the game and inviting sends app requests to friends.
/// </summary>
public class FBManager : MonoBehaviour
{
    public static FBManager instance;

    public string shareLink = "https://play.google.com/store/apps/details?id=com.example.cardgame&hl=en";
    public string shareTitle = "Cricket Card Game";
    public string shareDescription = "Collect cricket player cards and play with friends.";
    public string inviteMessage = "Come and play Cricket Card Game with me!";
    /// <summary>
    /// Coins for a share or an invite that went through.
    /// </summary>
    public int rewardCoins;

    void Awake()
    {
        instance = this;
        // Nothing here waits for init to finish before login, share or invite can be called;
        // OnInitComplete only logs the outcome.
        FB.Init(OnInitComplete);
    }

    void OnInitComplete()
    {
        Debug.Log("FB Init done : " + FB.IsInitialized);
    }

    public void FBLogin()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, OnLogin);
    }

    void OnLogin(ILoginResult result)
    {
        // A cancel is logged in place of the error text. Either case returns before the game data
        // is touched.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("FB Login failed : " + (result.Cancelled ? "cancelled" : result.Error));
            return;
        }
        Debug.Log("FB Login success : " + result.AccessToken.UserId);
        GameData.Instance.facebookId = result.AccessToken.UserId;
        CardDatabase.instance.IsFBconnected = true;
        CardDatabase.instance.SaveOtherGameData();
    }

    public void ShareOnFacebook()
    {
        FB.ShareLink(new Uri(shareLink), shareTitle, shareDescription, null, OnShare);
    }

    void OnShare(IShareResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("FB Share failed : " + (result.Cancelled ? "cancelled" : result.Error));
            return;
        }
        Debug.Log("FB Share success : " + result.PostId);
        RewardCoins();
    }

    public void InviteFriends()
    {
        FB.AppRequest(inviteMessage, null, null, null, null, string.Empty, "Invite Friends", OnInvite);
    }

    void OnInvite(IAppRequestResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("FB Invite failed : " + (result.Cancelled ? "cancelled" : result.Error));
            return;
        }
        Debug.Log("FB Invite sent : " + result.RequestID);
        RewardCoins();
    }

    void RewardCoins()
    {
        // The coins are added here but not saved here; saving is handed to the dialog as its
        // callback, so until that runs the new total exists only in memory.
        CardDatabase.instance.Coins += rewardCoins;
        UIManager.instance.Show("THANK YOU", "You got " + rewardCoins + " coins.", CardDatabase.instance.SaveOtherGameData, "OK");
    }
}

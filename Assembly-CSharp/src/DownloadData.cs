using UnityEngine;

public class DownloadData
{
    /// <summary>
    /// False only when the device reports no network at all.
    /// </summary>
    public static bool IsInternetActive()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}

using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Persistent front of the rewarded-video network. Callers ask for a video and then set the
/// handlers; the network answers a frame later, so the handlers set after the call are the ones run.
/// </summary>
public class AdsDispenser : MonoBehaviour
{
    public static AdsDispenser Instance { get; private set; }

    public delegate void OnRewardPlayer();
    public OnRewardPlayer onRewardPlayer;

    public delegate void OnVideoAdFailed();
    public OnVideoAdFailed onVideoAdFailed;

    public delegate void OnAdSuccessfullyShown();
    public event OnAdSuccessfullyShown onAdSuccessfullyShown;

    private void Awake()
    {
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public bool IsReady()
    {
        return RewardedVideoNetwork.IsReady();
    }

    /// <summary>
    /// Callers set their handlers after this call, so an earlier caller's handlers are dropped
    /// here rather than run for a later caller's video.
    /// </summary>
    public void ShowIronsourceRewardedVideo()
    {
        onRewardPlayer = null;
        onVideoAdFailed = null;
        RewardedVideoNetwork.Show(OnVideoResult);
    }

    /// <summary>
    /// Only a video watched to the end rewards; a failed one goes to onVideoAdFailed.
    /// </summary>
    private void OnVideoResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            if (onRewardPlayer != null) onRewardPlayer();
        }
        else if (onVideoAdFailed != null)
        {
            onVideoAdFailed();
        }
    }

    /// <summary>
    /// Called by the reward handlers once they have paid, so views such as the VIP panel refresh.
    /// </summary>
    public void OnAdShown()
    {
        if (onAdSuccessfullyShown != null) onAdSuccessfullyShown();
    }
}

using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the rewarded ad that lets the player continue after game over.
/// </summary>
public class UnityAdsController : MonoBehaviour
{
    public static UnityAdsController instance;

    public string rewardedPlacement = "rewardedVideo";

    void Awake()
    {
        instance = this;
    }

    public void ShowRewardedAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(rewardedPlacement, options);
    }

    // Only an ad watched to the end lets the game go on
    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            HexMap.instance.OnContinuePlaying();
            GameOverPanelView.instance.ContinuePanelViewDisabler();
        }
    }
}

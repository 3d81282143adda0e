/*
 * Shows a rewarded video ad through Unity Monetization and grants the reward the player chose.
 * WatchAd stores the reward type and opens a confirmation whose accept button runs
 * WatchRewardVideo, or a notice when no ad is ready. HandleShowResult calls GetReward only when
 * the video finished, and rewardType is read then, so it links the confirmation to the later
 * callback.
 */
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{
    Confirms confirm;
    BoostManager bm;
    Achievements achievements;
    OfflineProduction op;
    bool testMode = false;
    string gameId = "YOUR_GAME_ID";
    string placementId = "rewardedVideo";
    string rewardType;

    void Awake()
    {
        // All references are found by scene object names in Awake, so those names and paths must
        // exist before this component awakes.
        confirm = GameObject.Find("Canvas").transform.Find("UI/Confirms").GetComponent<Confirms>();
        bm = GameObject.Find("Managers").GetComponent<BoostManager>();
        achievements = GameObject.Find("Managers").GetComponent<Achievements>();
        op = GameObject.Find("Managers").GetComponent<OfflineProduction>();
    }

    void Start()
    {
        Monetization.Initialize(gameId, testMode);
    }

    public void WatchAd(string _rewardType)
    {
        if (Monetization.IsReady(placementId))
        {
            rewardType = _rewardType;

            // Any other reward type still gets the listener, but the confirmation text is not
            // changed.
            if(rewardType == "Boost")
            {
                confirm.Setup("Watch video ad and get 2x damage multiplier for 1 hour?");
            }
            else if(rewardType == "Gold")
            {
                op.ClosePanel();
                confirm.Setup("Watch video ad and get 2x gold from offline production?");
            }

            // After accepting, the ad is shown and rewardType is read later, when it finishes.
            confirm.buttonAccept.onClick.AddListener(WatchRewardVideo);
        }
        else
        {
            confirm.Setup("No ads are ready!");
            // With no ad ready, accepting only closes the dialog.
            confirm.buttonAccept.onClick.AddListener(confirm.CancelConfirm);
        }
    }

    public void WatchRewardVideo()
    {
        confirm.CancelConfirm();

        var options = new ShowAdCallbacks();
        options.finishCallback = HandleShowResult;

        ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;
        // When the placement content is not a ShowAdPlacementContent, nothing is shown, no
        // callback runs and no reward is given.
        ad?.Show(options);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            GetReward();
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("The player skipped the video - DO NOT REWARD!");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }

    public void GetReward()
    {
        if(rewardType == "Boost")
        {
            // 3600 seconds is the hour promised in the confirmation; boost ads also count toward
            // the Supporter chain, head uid 91.
            bm.SetDamageBoostTime(3600);
            achievements.GetAchievementProgress(91, 1);
        }
        else if(rewardType == "Gold")
        {
            // Adds the amount OfflineProduction stored in newGold.
            Currency.AddGold(op.newGold, true);
        }
    }
}

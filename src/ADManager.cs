using UnityEngine;
using UnityEngine.Advertisements;

namespace SampleClassLibrary
{
    /// <summary>
    /// Shows a rewarded ad. A finished ad counts the ad quest and pays the bonus of the button that
    /// asked, by EventUnitManager.AdButtonNum: 1 diamonds, 2 summon bonus, 3 gold. Skipped or failed
    /// pays nothing.
    /// </summary>
    public class ADManager : MonoBehaviour
    {
        public static ADManager instance;

        public string placementId = "rewardedVideo";

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        public void ShowRewardedAd()
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(placementId, options);
        }

        void HandleShowResult(ShowResult result)
        {
            if (result != ShowResult.Finished)
            {
                print("Ad " + result + ": no reward");
                return;
            }

            QuestManager.instance.ADCount();

            if (EventUnitManager.instance.AdButtonNum == 1)
            {
                EventUnitManager.instance.AdEventDiaBonus();
            }
            if (EventUnitManager.instance.AdButtonNum == 2)
            {
                EventUnitManager.instance.AdEventSummonBonus();
            }
            if (EventUnitManager.instance.AdButtonNum == 3)
            {
                EventUnitManager.instance.AdEventgoldBonus();
            }
        }
    }
}

// Stand-in for the GameAnalytics SDK: no network here, so each event is logged.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public class GameAnalytics
    {
        public static void Initialize()
        {
            Debug.Log("GameAnalytics initialized");
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            // This stub only logs; the SDK records the event and sends it to its service.
            Debug.Log("GameAnalytics progression " + progressionStatus + " " + progression01);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            Debug.Log("GameAnalytics progression " + progressionStatus + " " + progression01 + " score " + score);
        }
    }
}

// Stand-in for the Unity Ads package: no network here, so ads are ready once initialized and a shown ad finishes.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
            Debug.Log("Unity Ads initialized for game " + gameId);
        }

        public static bool IsReady(string placementId = null)
        {
            return initialized;
        }

        public static void Show(string placementId = null, ShowOptions showOptions = null)
        {
            Debug.Log("Unity Ads shows " + (placementId ?? "a video"));
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

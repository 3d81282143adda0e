// Stand-in for the Unity ad SDK (UnityEngine.Monetization) that AdManager calls. No ad is shown:
// an initialised placement is ready, and Show reports Finished unless a test sets another result.
namespace UnityEngine.Monetization
{
    public static class Monetization
    {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;

        public static bool IsReady(string placementId) => initialized;

        public static PlacementContent GetPlacementContent(string placementId) =>
            initialized ? new ShowAdPlacementContent { placementId = placementId } : null;
    }

    public class PlacementContent
    {
        public string placementId;
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        /// <summary>What the next shown ad reports; only a test's own call sets another.</summary>
        public static ShowResult result = ShowResult.Finished;

        public void Show(ShowAdCallbacks callbacks) => callbacks?.finishCallback?.Invoke(result);
    }

    public delegate void FinishCallback(ShowResult result);

    public class ShowAdCallbacks
    {
        public FinishCallback finishCallback;
    }

    public enum ShowResult { Failed, Skipped, Finished }
}

// Stand-in for the engine's ad service: nothing is shown, ads are ready once the service is initialized
// and end at once with result, Finished unless a test sets another.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        internal static bool initialized;
        public static void Initialize(string gameId) => initialized = true;
        public static bool IsReady() => initialized;
        public static ShowResult result = ShowResult.Finished;
        public static void Show(string placementId, ShowOptions options) => options.resultCallback(result);
    }

    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }
}

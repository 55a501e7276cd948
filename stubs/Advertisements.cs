// Stand-in for the engine's ad service: nothing is shown, and ads are ready once the service is initialized.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        internal static bool initialized;
        public static void Initialize(string gameId) => initialized = true;
        public static bool IsReady() => initialized;
        public static void Show(string placementId) { }
    }
}

// Stand-in for the devtodev analytics SDK: there is no analytics service here; Initialize only logs
// that analytics started.
namespace DevToDev
{
    public static class Analytics
    {
        public static void Initialize(string appKey, string secretKey)
        {
            UnityEngine.Debug.Log("Analytics started: " + appKey);
        }
    }
}

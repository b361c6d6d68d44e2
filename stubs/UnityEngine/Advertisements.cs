// Stand-in for Unity Ads (ads, plain): an ad is ready only when the host says so (EngineHost.AdReady); showing one reports Failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId = null) => EngineHost.AdReady;
        public static void Show(string placementId = null, ShowOptions showOptions = null) => showOptions?.resultCallback?.Invoke(ShowResult.Failed);
    }
}

// A plain stand-in for Unity's ad service, written from what GameControl calls, not from the
// service's sources: no ad is fetched; Show writes one line to standard output for the video and
// reports it finished.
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
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("[ad] " + placementId + ": the video plays to its end");
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}

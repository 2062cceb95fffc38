// Stand-in for UnityEngine.Advertisements (Unity Ads service): every ad is ready, and a shown ad plays to the end at once (ShowResult.Finished).
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Finished
    }

    public class ShowOptions
    {
        /// <summary>Called when the shown ad ends.</summary>
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Placement ids of the ads shown, in order.</summary>
        public static readonly List<string> Shown = new List<string>();

        public static bool IsReady(string placementId = null)
        {
            return true;
        }

        public static void Show(string placementId = null, ShowOptions showOptions = null)
        {
            Shown.Add(placementId);
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

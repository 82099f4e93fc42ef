// Stand-in for the ad network's SDK (not the SDK): no ad is fetched or shown. An ad loads after a
// short simulated time; once shown, a rewarded or interstitial ad closes after a simulated viewing
// time, the rewarded one granting its reward then. Each step goes to the device log.
using StandIn;
using UnityEngine;

namespace AdNetwork
{
    public class Ad
    {
        public const float LoadSeconds = 1f, ViewSeconds = 5f;
        readonly string kind;
        readonly float loadedAt;
        float shownAt = -1f;
        bool loadLogged, closed;

        /// <summary>kind: "rewarded", "interstitial" or "banner"; loading starts at once.</summary>
        public Ad(string kind)
        {
            this.kind = kind;
            loadedAt = Time.realtimeSinceStartup + LoadSeconds;
            Host.Log($"ad {kind} loading");
        }

        public bool IsLoaded() => Once(Time.realtimeSinceStartup >= loadedAt, ref loadLogged, "loaded");
        public bool IsShown() => shownAt >= 0f;
        public bool IsClosed() => Once(IsShown() && kind != "banner" && Time.realtimeSinceStartup >= shownAt + ViewSeconds, ref closed, kind == "rewarded" ? "closed, reward granted" : "closed");
        public bool IsRewarded() => kind == "rewarded" && closed;

        public void Show()
        {
            shownAt = Time.realtimeSinceStartup;
            Host.Log($"ad {kind} shown");
        }

        public void Hide() => Host.Log($"ad {kind} hidden");

        bool Once(bool happened, ref bool logged, string what)
        {
            if (happened && !logged) Host.Log($"ad {kind} {what}");
            logged |= happened;
            return happened;
        }
    }
}

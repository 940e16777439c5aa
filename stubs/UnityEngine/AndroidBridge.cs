// Stand-in for UnityEngine's Android bridge (AndroidJavaClass / AndroidJavaObject, Unity engine) and for the Java side of
// the game's SDK (com.torrovo.happykitchenworld.free.UnityPlayerActivity). Every Java call goes to AndroidBridge.Answer,
// where the Java side's answers are written (as SendMessage calls on the game object, at the next frame).
// Ads: a video, more games and a native ad are there; a video plays to the end; the banner can be closed (CloseBanner).
// Switches are on. Billing answers unpaid unless a test sets Paid; the redemption-code server always refuses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_ClassName;
        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }
        public void CallStatic(string methodName, params object[] args) => AndroidBridge.Answer(m_ClassName, methodName, args);
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>The Java side of the game's SDK, as the stand-in plays it.</summary>
    public static class AndroidBridge
    {
        /// <summary>One Java call from the game (all are void: the answers come back as messages).</summary>
        internal static void Answer(string className, string methodName, object[] args)
        {
            Debug.Log("[Android] " + className + "." + methodName + "(" + string.Join(", ", args ?? Array.Empty<object>()) + ")");
            switch (methodName)
            {
                case "gameStart":
                    Send("On_ShowGuide", "Y");
                    Send("On_GetChannelName", "standin");
                    Send("On_GetAboutUsInfo", "4000000000,service@example.com");
                    break;
                case "had_Ads_Video": Send("On_HadVideoAds", "Y"); break;
                case "had_Ads_More": Send("On_HadMoreAds", "Y"); break;
                case "had_Ads_Native": Send("On_HadNativeAds", "Y"); break;
                case "showVideo":
                    // Google's SDK reports the reward and then the close of "Ads_Video"; the Chinese one rewards by On_Rewarded.
                    if ((string)args[0] == "Ads_Video") { Send("On_AdsRewarded", "Ads_Video"); Send("On_AdsClosed", "Ads_Video"); }
                    else { Send("On_Rewarded", "Ads_Video"); Send("On_AdsClosed", (string)args[0]); }
                    break;
                case "getSwichState": Send("On_GetSwithcStateComplete", "Y"); break;
                case "appraise": Send("On_UserAppraiseComplete", "true"); break;
                case "copyContext": Send("On_CopyContextComplete", "true"); break;
                case "getWritePhoneState": Send("On_GetWritePhoneStateComplete", "true"); break;
                case "onPurchaseInApp":
                case "Pay":
                    if (Paid) Send("onPurchaseInAppComplete", "{\"productId\":\"" + args[0] + "\",\"purchaseState\":0}");
                    else Send("onPurchaseFail", "unpaid");
                    break;
                case "onPurchaseSubs":
                    if (Paid) { subscriptions[Simulator.DeviceFolder] = Subscriptions + 1; Send("OnPurchaseSubsComplete", "{\"productId\":\"" + args[0] + "\",\"purchaseState\":0}"); }
                    else Send("onPurchaseFail", "unpaid");
                    break;
                case "onGetSubsState":
                    // the game's subscription states: 1 no trial yet, 2 on trial (the first subscription), 4 subscribed
                    long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    int state = Subscriptions == 0 ? 1 : Subscriptions == 1 ? 2 : 4;
                    Send("onQuerySubValidFinishCompltet", state + "," + now + "," + (state == 1 ? now : now + 7L * 24 * 3600 * 1000));
                    break;
                case "useRedemptionCode": Send("OnRemptionCodeComplete", "false"); break;
                case "showBanner": bannerShown = true; break;
                case "hidle_Ads_Banner": bannerShown = false; break;
            }
        }

        /// <summary>The user taps the close button of the shown banner: the Java side hides it and sends how many times the
        /// user has closed it. False when no banner shows.</summary>
        public static bool CloseBanner()
        {
            if (!bannerShown) return false;
            bannerShown = false;
            Send("On_CloseBannerComplete", (++bannerCloses).ToString());
            return true;
        }

        private static bool bannerShown;
        private static int bannerCloses;

        /// <summary>Billing: false answers every purchase unpaid. Only a test's own call sets it.</summary>
        public static bool Paid { get; set; }

        /// <summary>The store account's paid subscriptions, kept per phone (device folder) across starts of the game.</summary>
        private static readonly Dictionary<string, int> subscriptions = new Dictionary<string, int>();
        private static int Subscriptions => subscriptions.TryGetValue(Simulator.DeviceFolder, out int n) ? n : 0;
        private static readonly List<KeyValuePair<string, string>> queue = new List<KeyValuePair<string, string>>();

        /// <summary>UnitySendMessage("Game", method, msg) from the Java side: delivered at the next frame.</summary>
        private static void Send(string method, string msg) => queue.Add(new KeyValuePair<string, string>(method, msg));

        /// <summary>Called by Simulator.Frame at the start of each frame (after input): answers queued by Answer are sent here.</summary>
        internal static void Frame()
        {
            if (queue.Count == 0) return;
            var answers = queue.ToArray();
            queue.Clear();
            foreach (var a in answers) GameObject.Find("Game")?.SendMessage(a.Key, a.Value);
        }

        /// <summary>Clears the Java side's state (Simulator.Reset).</summary>
        internal static void Reset() { queue.Clear(); Paid = false; bannerShown = false; bannerCloses = 0; }
    }
}

/*
 * Base type for interstitial backends: subclasses provide PostInit as a second setup step, plus
 * the request, ready and show operations, and report results as CallbackMethods messages.
 */
namespace miberen
{
    public abstract class InterstitialConnector : AbstractBackendConnector
    {
        public InterstitialConnector (string moduleIdentifier, string moduleType, string moduleClass) : base(moduleIdentifier, moduleType, moduleClass) {
        }

        public abstract void PostInit ();

        public abstract void RequestInterstitial ();
        public abstract bool IsInterstitialReady ();
        public abstract void ShowInterstitial ();

        /// <summary>
        /// These integers travel through NativeMessageHandler.CreateMessage and are cast back in
        /// InterstitialManager.OnNativeMessageReceived, so changing a value changes which delegate
        /// method runs.
        /// </summary>
        public enum CallbackMethods {
            CALLBACK_DEFAULT_INTERSTITIAL_RECEIVED = 0,
            CALLBACK_REWARDED_INTERSTITIAL_RECEIVED = 1,
            CALLBACK_REWARDED_INTERSTITIAL_FINISHED = 2,
            CALLBACK_FAILED_INTERSTITIAL = 3,
            CALLBACK_PRESENT_INTERSTITIAL = 4,
            CALLBACK_DISMISS_INTERSTITIAL = 5,
            CALLBACK_LEAVE_APPLICATION = 6
        }
    } // class
} // namespace

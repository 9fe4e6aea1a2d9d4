/*
 * Placeholder interstitial connector: Init always succeeds, IsInterstitialReady is always false,
 * ShowInterstitial does nothing, and each request posts a CALLBACK_FAILED_INTERSTITIAL message
 * with ERROR_NO_FILL to the manager.
 */
using galrerel;

namespace miberen
{
    public class InterstitialBackendDummy : InterstitialConnector
    {
        public InterstitialBackendDummy(string moduleIdentifier) : base(moduleIdentifier, "dummy", string.Empty) {
        }

        public override bool Init() {
            return true;
        }

        public override void PostInit() {
        }

        public override void Dispose() {
        }

        public override void RequestInterstitial() {
            // The code is sent as decimal text, and InterstitialManager.OnNativeMessageReceived
            // turns it back into an Error with int.Parse.
            int error = (int) InterstitialManager.Error.ERROR_NO_FILL;
            NativeMessageHandler.CreateMessage(InterstitialManager.Instance, (int) CallbackMethods.CALLBACK_FAILED_INTERSTITIAL, 
                ModuleIdentifier, error.ToString());
        }

        public override bool IsInterstitialReady() {
            return false;
        }

        public override void ShowInterstitial() {
        }
    } // class
} // namespace

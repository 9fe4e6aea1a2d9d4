/*
 * Interstitial connector that loads no ads itself and forwards each call to one of several other
 * interstitial modules, chosen by weight. Init reads the module list and weights from this
 * module's backend data, builds a weighted, shuffled list, and registers itself as a Delegate on
 * each listed module. RequestInterstitial moves to the next entry and asks the manager for it. A
 * failure reported back through the Delegate callbacks allows at most one retry on another entry.
 * Every other event is re-posted to the manager under this connector's own identifier.
 */
using UnityEngine;
using System.Collections.Generic;
using galrerel;

namespace miberen
{
    /**
     * InterstitialBackend-MetaConfig
     * Like MetaConfig for backend initialization, this backend 
     * requests an interstitial from another available backend.
     * It's safer to use this instead of changing the default 
     * backend for all users, when testing new backends.
     */
    [Plugin]
    public class InterstitialBackendMetaConfig : InterstitialConnector, InterstitialManager.Delegate
    {
        /// <summary>
        /// With the value 2, the first failure of a request leads to a retry and the second posts
        /// the failure.
        /// </summary>
        private int maxRetryCount_;
        /// <summary>
        /// Reset to 0 by each RequestInterstitial and raised by one on every failure callback.
        /// </summary>
        private int currentRetryCount_;
        /// <summary>
        /// Index in backendList of the entry last chosen by selectNextPlatform.
        /// </summary>
        private int currentBackendIndex_;
        /// <summary>
        /// Module identifier that request, ready and show calls go to; null when selectNextPlatform
        /// finds no usable entry.
        /// </summary>
        private string currentPlatform;
        /// <summary>
        /// Module identifiers, each repeated once per unit of its weight, in shuffled order.
        /// </summary>
        private List<string> backendList;
        /// <summary>
        /// Identifiers that failed during the current request; selectNextPlatform skips them, and
        /// each new request clears the list.
        /// </summary>
        private List<string> failedItems;

        public InterstitialBackendMetaConfig (string moduleIdentifier, string moduleType, string moduleClass) : base(moduleIdentifier, moduleType, moduleClass) {
            maxRetryCount_ = 2;
            currentRetryCount_ = 0;
            currentBackendIndex_ = 0;
            backendList = new List<string>();
            failedItems = new List<string>();
        }

        public static void RegisterPlugin() {
            PluginRegistry.RegisterModuleType(new ModuleDescriptor("metaconfig", CreateBackend), typeof(InterstitialManager));
            PluginRegistry.RegisterPlugin(new PluginDescriptor("InterstitialdBackend-MetaConfig", "1.0.0", string.Empty));
        }

        public static InterstitialConnector CreateBackend(string moduleType, string moduleIdentifier) {
            return new InterstitialBackendMetaConfig(moduleIdentifier, moduleType, string.Empty);
        }

        /**
         * Initialization initializes and loads the available backends
         * to fetch an interstitial from.
         */
        public override bool Init() {
            Dictionary<string, string> manifest = InterstitialManager.Instance.GetBackendData(ModuleIdentifier);

            List<string> backends = new List<string>();
            List<int> weightArray = new List<int>();

            // Keys are read as backend.0, backend.1 and so on up to the first missing or empty
            // one, so a gap in the numbering ends the list.
            int i = 0;
            string defaultValue = null;
            string key = "backend." + i;
            string module = Utility.GetStringProperty(key, manifest, defaultValue);
            while (!string.IsNullOrEmpty(module)) {
                InterstitialConnector b = InterstitialManager.Instance.GetModule(module);
                // Only identifiers that resolve to a connector other than the dummy become
                // candidates, but AddDelegate below still runs for every identifier read.
                if (b != null && b.GetType() != typeof(InterstitialBackendDummy)) {
                    backends.Add(module);
                    // The weight key is the module identifier plus ".weight", defaulting to 0 when
                    // absent.
                    weightArray.Add(Utility.GetIntegerProperty(module + ".weight", manifest, 0));
                }

                InterstitialManager.Instance.AddDelegate(this, module);
                i++;
                key = "backend." + i;
                module = Utility.GetStringProperty(key, manifest, defaultValue);
            }

            int backendCount = backends.Count;
            for (int j = 0; j < backendCount; j++) {
                int weight = weightArray[j];
                // Each candidate is added weight times, so a weight of 0 or less leaves it out;
                // e.g. a with weight 2 and b with weight 1 give [a, a, b], and one pass through
                // the list picks a twice and b once.
                for (int k = 0; k < weight; k++) {
                    backendList.Add(backends[j]);
                }
            }

            // Starting at -1 makes the first selectNextPlatform step to index 0.
            currentBackendIndex_ = - 1;
            if (backendList.Count > 0) {
                //Shuffle
                System.Random rng = new System.Random();
                // Fisher-Yates shuffle: each step swaps position n with a random index from 0 to
                // n, so every order of the list is equally likely.
                int n = backendList.Count;
                while (n > 1) {
                    n--;
                    int k = rng.Next(n + 1);
                    string value = backendList[k];
                    backendList[k] = backendList[n];
                    backendList[n] = value;
                }

                // The first shuffled entry becomes the target, so IsInterstitialReady and
                // ShowInterstitial have a module to forward to before any request.
                currentPlatform = backendList[0];
            }

            // Returns true even with no candidates; requests then fail at once with ERROR_NO_FILL.
            return true;
        }

        public override void PostInit() {
        }

        public override void Dispose() {
        }

        public override void RequestInterstitial() {
            if (backendList.Count > 0) {
                // Each request forgets earlier failures and resets the retry count, then steps one
                // entry forward, so successive requests rotate through the shuffled list.
                failedItems.Clear();
                selectNextPlatform();
                currentRetryCount_ = 0;
                if (!string.IsNullOrEmpty(currentPlatform)) {
                    InterstitialManager.Instance.RequestInterstitial(currentPlatform);
                    return;
                }
            }

            // Reached when the list is empty or when no entry from the new index onward is usable.
            int error = (int) InterstitialManager.Error.ERROR_NO_FILL;
            NativeMessageHandler.CreateMessage(InterstitialManager.Instance, (int) CallbackMethods.CALLBACK_FAILED_INTERSTITIAL, 
                ModuleIdentifier, error.ToString());
        }

        public override bool IsInterstitialReady() {
            if (backendList.Count > 0 && !string.IsNullOrEmpty(currentPlatform)) {
                return InterstitialManager.Instance.IsInterstitialReady(currentPlatform);
            }
            return false;
        }

        public override void ShowInterstitial() {
            if (backendList.Count > 0 && !string.IsNullOrEmpty(currentPlatform)) {
                InterstitialManager.Instance.ShowInterstitial(currentPlatform);
            } else {
                // With no target, a dismiss message is posted in place of showing, so listeners
                // still receive an end-of-ad event.
                NativeMessageHandler.CreateMessage(InterstitialManager.Instance, (int) CallbackMethods.CALLBACK_DISMISS_INTERSTITIAL, 
                    ModuleIdentifier);
            }
        }

        /// <summary>
        /// Events from any listed module arrive here and are re-posted under this connector's
        /// ModuleIdentifier; the moduleIdentifier argument is not used.
        /// </summary>
        public void OnInterstitialReceived(string moduleIdentifier) {
            NativeMessageHandler.CreateMessage(InterstitialManager.Instance, (int) CallbackMethods.CALLBACK_DEFAULT_INTERSTITIAL_RECEIVED, 
                ModuleIdentifier);
        }

        public void OnRewardedInterstitialReceived(string moduleIdentifier, int reward) {
            NativeMessageHandler.CreateMessage(InterstitialManager.Instance, (int) CallbackMethods.CALLBACK_REWARDED_INTERSTITIAL_RECEIVED, 
                ModuleIdentifier, reward.ToString());
        }

        public void OnRewardedInterstitialFinished(string moduleIdentifier, int reward) {
            NativeMessageHandler.CreateMessage(InterstitialManager.Instance, (int) CallbackMethods.CALLBACK_REWARDED_INTERSTITIAL_FINISHED, 
                ModuleIdentifier, reward.ToString());
        }

        public void OnFailedToReceiveInterstitial(string moduleIdentifier, InterstitialManager.Error errorCode) {
            // Trace with maxRetryCount_ 2: the first failure makes the count 1, excludes the
            // current entry and requests the next; a second failure makes it 2 and posts the
            // failure with the last error code. failedItems matches by name, so every copy of a
            // failed module in the weighted list is skipped.
            currentRetryCount_++;
            if (currentRetryCount_ < maxRetryCount_) {
                failedItems.Add(currentPlatform);
                selectNextPlatform();
                if (!string.IsNullOrEmpty(currentPlatform)) {
                    InterstitialManager.Instance.RequestInterstitial(currentPlatform);
                    return;
                }
            }

            NativeMessageHandler.CreateMessage(InterstitialManager.Instance, (int) CallbackMethods.CALLBACK_FAILED_INTERSTITIAL, 
                ModuleIdentifier, ((int) errorCode).ToString());
        }

        public void OnPresentInterstitial(string moduleIdentifier) {
            NativeMessageHandler.CreateMessage(InterstitialManager.Instance, (int) CallbackMethods.CALLBACK_PRESENT_INTERSTITIAL, 
                ModuleIdentifier);
        }

        public void OnInterstitialDismissed(string moduleIdentifier) {
            NativeMessageHandler.CreateMessage(InterstitialManager.Instance, (int) CallbackMethods.CALLBACK_DISMISS_INTERSTITIAL, 
                ModuleIdentifier);
        }

        public void OnLeaveApplication(string moduleIdentifier) {
            NativeMessageHandler.CreateMessage(InterstitialManager.Instance, (int) CallbackMethods.CALLBACK_LEAVE_APPLICATION, 
                ModuleIdentifier);
        }

        /// <summary>
        /// Steps one index, wrapping to 0 past the end, then scans toward the end for the first
        /// entry not in failedItems. The scan does not revisit earlier indices: with [b, a, a] and
        /// a failing at index 1, the scan starts at 2, skips a and leaves currentPlatform null. An
        /// empty list also yields null.
        /// </summary>
        private void selectNextPlatform() {
            currentBackendIndex_++;
            int backendCount = backendList.Count;
            if (currentBackendIndex_ >= backendCount) {
                currentBackendIndex_ = 0;
            }

            int backendIndex;
            for (backendIndex = currentBackendIndex_; backendIndex < backendCount; backendIndex++) {
                string nextPlatform = backendList[backendIndex];
                if (failedItems.Contains(nextPlatform)) {
                    continue;
                }

                // found next platform
                currentPlatform = nextPlatform;
                return;
            }
            
            // no platforms available
            currentPlatform = null;
        }
    } // class
} // namespace

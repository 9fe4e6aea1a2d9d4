/*
 * Routes interstitial ad calls from game code to per-module InterstitialConnector backends and
 * fans their events back out to registered Delegate listeners. Request, readiness and show calls
 * do nothing, or report false, until the AbstractManager base reports IsInitialized. After that
 * they go to whatever connector GetModule returns for the given identifier. Backends report events
 * by posting integer-coded messages to OnNativeMessageReceived, which decodes the CallbackMethods
 * value and calls the matching Delegate method on each listener registered for the sending module.
 */
using System.Collections.Generic;
using miberen;
using UnityEngine;

namespace galrerel
{
    /**
     * InterstitialManager plugin.
     */
    [Plugin]
    public class InterstitialManager : AbstractManager<InterstitialManager, InterstitialConnector, InterstitialManager.Delegate>, INativeMessageReceiver
    {
        public const string BACKEND_KEY_ENABLE_DEBUG_LOGS = "interstitialmanager.debug.logs";

        public InterstitialManager() {
        }

        /// <summary>
        /// PostInit runs only after base.Init has returned, and only on the non-null connectors
        /// found for the identifiers from GetModules, which gives each backend a second setup
        /// phase.
        /// </summary>
        public override void Init() {
            base.Init();

            // Post-Init backends.
            foreach (string moduleIdentifier in GetModules()) {
                InterstitialConnector module = GetModule(moduleIdentifier);
                if (module != null) {
                    module.PostInit();
                }
            }
        }

        /// <summary>
        /// Nothing is returned; the outcome arrives later as a message through
        /// OnNativeMessageReceived, such as the failure message the dummy backend posts at once.
        /// </summary>
        public void RequestInterstitial(string moduleIdentifier = null) {
            if (!IsInitialized) {
                return;
            }

            InterstitialConnector module = GetModule(moduleIdentifier);
            if (module != null) {
                module.RequestInterstitial();
            }
        }

        /// <summary>
        /// False covers three cases: not yet initialized, no connector found, or a connector that
        /// reports no ad loaded.
        /// </summary>
        public bool IsInterstitialReady(string moduleIdentifier = null) {
            if (!IsInitialized) {
                return false;
            }

            InterstitialConnector module = GetModule(moduleIdentifier);
            if (module != null) {
                return module.IsInterstitialReady();
            }

            return false;
        }

        public void ShowInterstitial(string moduleIdentifier = null) {
            if (!IsInitialized) {
                return;
            }

            InterstitialConnector module = GetModule(moduleIdentifier);
            if (module != null) {
                module.ShowInterstitial();
            }
        }

        public static void RegisterPlugin() {
            PluginRegistry.RegisterPlugin(new PluginDescriptor("InterstitialManager", "1.0.0", string.Empty));
        }

        /**
         * INativeMessageReceiver
         */
        public void OnNativeMessageReceived(int messageIdentifier, string moduleIdentifier, string[] messageArguments, byte[] binaryData) {
            // The cast accepts any int, so an identifier with no matching case falls through the
            // switch and no listener is notified. Each case fetches the listener list for this
            // module and reads its count once before looping.
            InterstitialConnector.CallbackMethods method = (InterstitialConnector.CallbackMethods) messageIdentifier;
            switch (method) {
                case InterstitialConnector.CallbackMethods.CALLBACK_DEFAULT_INTERSTITIAL_RECEIVED: {
                    List<Delegate> delegates = GetDelegates(moduleIdentifier);
                    for (int i = 0, length = delegates.Count; i < length; i++) {
                        delegates[i].OnInterstitialReceived(moduleIdentifier);
                    }
                    break;
                }
                case InterstitialConnector.CallbackMethods.CALLBACK_REWARDED_INTERSTITIAL_RECEIVED: {
                    // The reward is the first message argument, e.g. "5" gives 5; int.Parse throws
                    // if the array is empty or the text is not an integer.
                    int reward = int.Parse(messageArguments[0]);
                    List<Delegate> delegates = GetDelegates(moduleIdentifier);
                    for (int i = 0, length = delegates.Count; i < length; i++) {
                        delegates[i].OnRewardedInterstitialReceived(moduleIdentifier, reward);
                    }

                    break;
                }
                case InterstitialConnector.CallbackMethods.CALLBACK_REWARDED_INTERSTITIAL_FINISHED: {
                    int reward = int.Parse(messageArguments[0]);
                    List<Delegate> delegates = GetDelegates(moduleIdentifier);
                    for (int i = 0, length = delegates.Count; i < length; i++) {
                        delegates[i].OnRewardedInterstitialFinished(moduleIdentifier, reward);
                    }

                    break;
                }
                case InterstitialConnector.CallbackMethods.CALLBACK_FAILED_INTERSTITIAL: {
                    // The first argument is the numeric Error value, e.g. "2" becomes
                    // ERROR_NO_FILL; the enum cast does not check that the number is a defined
                    // member.
                    Error errorCode = (Error) int.Parse(messageArguments[0]);
                    List<Delegate> delegates = GetDelegates(moduleIdentifier);
                    for (int i = 0, length = delegates.Count; i < length; i++) {
                        delegates[i].OnFailedToReceiveInterstitial(moduleIdentifier, errorCode);
                    }
                    break;
                }
                case InterstitialConnector.CallbackMethods.CALLBACK_PRESENT_INTERSTITIAL: {
                    List<Delegate> delegates = GetDelegates(moduleIdentifier);
                    for (int i = 0, length = delegates.Count; i < length; i++) {
                        delegates[i].OnPresentInterstitial(moduleIdentifier);
                    }
                    break;
                }
                case InterstitialConnector.CallbackMethods.CALLBACK_DISMISS_INTERSTITIAL: {
                    List<Delegate> delegates = GetDelegates(moduleIdentifier);
                    for (int i = 0, length = delegates.Count; i < length; i++) {
                        delegates[i].OnInterstitialDismissed(moduleIdentifier);
                    }
                    break;
                }
                case InterstitialConnector.CallbackMethods.CALLBACK_LEAVE_APPLICATION: {
                    List<Delegate> delegates = GetDelegates(moduleIdentifier);
                    for (int i = 0, length = delegates.Count; i < length; i++) {
                        delegates[i].OnLeaveApplication(moduleIdentifier);
                    }
                    break;
                }
            }
        }

        /**
         * AbstractManager
         */
        protected override InterstitialConnector CreateDummyConnector(string moduleIdentifier) {
            // InterstitialBackendDummy answers every request with an ERROR_NO_FILL failure and
            // never reports an ad as ready.
            return new InterstitialBackendDummy(moduleIdentifier);
        }

        /*
         * Delegate
         */
        public interface Delegate {
            /// <summary>
            /// Every method receives the identifier of the module that raised the event, so one
            /// listener registered on several modules can tell them apart.
            /// </summary>
            void OnInterstitialReceived(string moduleIdentifier);
            void OnRewardedInterstitialReceived(string moduleIdentifier, int reward);
            void OnRewardedInterstitialFinished(string moduleIdentifier, int reward);
            void OnFailedToReceiveInterstitial(string moduleIdentifier, global::galrerel.InterstitialManager.Error errorCode);
            void OnPresentInterstitial(string moduleIdentifier);
            void OnInterstitialDismissed(string moduleIdentifier);
            void OnLeaveApplication(string moduleIdentifier);
        }

        /// <summary>
        /// ERROR_NO_ERROR is 0 and the rest follow as 1 to 4; the codes travel as decimal text
        /// inside failure messages, so reordering members changes how received codes are read.
        /// </summary>
        public enum Error {
            ERROR_NO_ERROR = 0,
            ERROR_NETWORK,
            ERROR_NO_FILL,
            ERROR_INVALID_REQUEST,
            ERROR_UNKNOWN,
        }
    } // class
} // namespace

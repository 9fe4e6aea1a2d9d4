/*
 * Android interstitial connector that forwards every operation to static methods of one Java
 * class, passing its ModuleIdentifier with each call. All instances share one cached
 * AndroidJavaClass handle and a count of live connectors. When that count is 0, a new connector's
 * constructor also calls configure with a NativeProxy of InterstitialManager.Instance.
 */
using System.Xml.Serialization;
using UnityEngine;
using galrerel;

namespace miberen
{
    /**
     * Android implementation of the Interstitial backend.
     */
    internal class InterstitialConnectorJava : InterstitialConnector
    {
        /// <summary>
        /// Number of connectors constructed and not yet disposed; configure runs only while it is
        /// 0.
        /// </summary>
        private static int sConnectorCount;
        private static AndroidJavaClass sManagerClass = null;

        public InterstitialConnectorJava(string moduleIdentifier, string moduleType, string moduleClass) : 
            base(moduleIdentifier, moduleType, moduleClass) {
            ConfigureStaticData();
        }

        /// <summary>
        /// Called from each constructor. The handle is created only once, but configure runs again
        /// whenever the count has fallen back to 0; e.g. construct, dispose, construct calls it
        /// twice.
        /// </summary>
        public static void ConfigureStaticData() {
            if (sManagerClass == null) {
                string className = "com.hg.android.cocos2dx.galrerel.InterstitialManager";
                sManagerClass = new AndroidJavaClass(className);
            }

            if (sConnectorCount == 0) {
                sManagerClass.CallStatic("configure", 
                    NativeProxy.Create(InterstitialManager.Instance));
            }
            sConnectorCount++;
        }

        public static void DisposeStaticData() {
            // Only the count changes; the cached handle stays for later connectors.
            sConnectorCount--;
            // We don't actually need to destroy the native class.
        }

        public override void PostInit() {
            sManagerClass.CallStatic("postInit");
        }

        /// <summary>
        /// The backend data passes through convertDictionary before the Java call, and the bool the
        /// Java init returns becomes this connector's Init result.
        /// </summary>
        public override bool Init() {
            return sManagerClass.CallStatic<bool>("init",
                new object[] {
                    ModuleIdentifier,
                    ModuleClass,
                    convertDictionary(InterstitialManager.Instance.GetBackendData(ModuleIdentifier))
                }
            );
        }

        public override void Dispose() {
            // The Java dispose runs before the shared count is lowered.
            sManagerClass.CallStatic("dispose", new object[] { ModuleIdentifier });
            DisposeStaticData();
        }

        public override void RequestInterstitial() {
            sManagerClass.CallStatic("requestInterstitial",
                new object[] { ModuleIdentifier }
            );
        }

        public override bool IsInterstitialReady() {
            return sManagerClass.CallStatic<bool>("isInterstitialReady",
                new object[] { ModuleIdentifier }
            );
        }

        public override void ShowInterstitial() {
            sManagerClass.CallStatic("showInterstitial",
                new object[] { ModuleIdentifier }
            );
        }
    } // class
} // namespace

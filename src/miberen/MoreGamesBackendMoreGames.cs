using galrerel;

namespace miberen
{
    /*
     * MoreGamesBackend-MoreGames
     */
    [Plugin]
    public class MoreGamesBackendMoreGames
    {
        public MoreGamesBackendMoreGames() {
        }

        /*
         * Registers the plugin found in this file.
         */
        public static void RegisterPlugin() {
            PluginRegistry.RegisterModuleType(new ModuleDescriptor("moregames", CreateBackend), typeof(MoreGamesManager));
            PluginRegistry.RegisterPlugin(new PluginDescriptor("MoreGamesBackend-MoreGames", "1.0.0", string.Empty));
        }

        /*
         * Allows dynamic selection of the correct backend depending on the backend type, platform and/or other conditions.
         * It is recommended to only inspect the passed <code>backendType</code> and <code>moduleIdentifier</code> and decide from there.
         */
        public static MoreGamesConnector CreateBackend(string moduleType, string moduleIdentifier) {
            // Every module type and identifier maps to the same Java class. The class name becomes
            // ModuleClass, which is sent to native init.
            return new MoreGamesConnectorJava(moduleIdentifier, moduleType, "com.hg.android.cocos2dx.galrerel.MoreGames"); 
        }
    } // class

    /*
     * Android implementation of the MoreGames backend.
     */
    internal class MoreGamesConnectorJava : MoreGamesConnector {
        /// <summary>
        /// Counts live connectors so that configure runs only while the count is zero.
        /// </summary>
        private static int sConnectorCount;
        private static global::UnityEngine.AndroidJavaClass sManagerClass = null;

        internal MoreGamesConnectorJava(string moduleIdentifier, string moduleType, string moduleClass) : 
            base(moduleIdentifier, moduleType, moduleClass) {
            ConfigureStaticData();
        }

        public static void ConfigureStaticData() {
            // The Java class handle is created once and kept; Dispose never releases it.
            if(sManagerClass == null) {
                string className = "com.hg.android.cocos2dx.galrerel." + "MoreGames";

                sManagerClass = new global::UnityEngine.AndroidJavaClass(className);
            }

            // The first connector hands the manager's proxy to Java. If the count returns to zero
            // after disposal, the next connector configures again.
            if (sConnectorCount == 0) {
                sManagerClass.CallStatic("configure", NativeProxy.Create(MoreGamesManager.Instance));
            }
            sConnectorCount++;
        }

        public static void DisposeStaticData() {
            sConnectorCount--;
            // We don't actually need to destroy the native class.
        }

        /// <summary>
        /// Sends the identifier, the class and the converted backend data. The result is whatever
        /// the native init returns.
        /// </summary>
        public override bool Init () {
            return sManagerClass.CallStatic<bool>("init",
                new global::System.Object[] {
                    ModuleIdentifier,
                    ModuleClass,
                    convertDictionary(MoreGamesManager.Instance.GetBackendData(ModuleIdentifier)),
                }
            );
        }

        public override void Dispose () {
            sManagerClass.CallStatic("dispose", new global::System.Object[] { ModuleIdentifier });
            DisposeStaticData();
        }
        
        public override void DisplayMoreGames() {
            sManagerClass.CallStatic("displayMoreGames",
                new global::System.Object[] { ModuleIdentifier }
            );
        }
    } // class
} // namespace

/*
 * Registers a "googleplay" module factory with the social gaming manager and announces the plugin,
 * so that requests for that module type get a connector backed by a Java class.
 */
using System;

namespace miberen {

    [Plugin]
    public class SocialGamingBackendGooglePlay {
        public static void RegisterPlugin() {
            galrerel.PluginRegistry.RegisterModuleType(new ModuleDescriptor("googleplay", new ModuleDescriptor.factoryFunc(CreateBackend)), typeof(galrerel.SocialGamingManager));
            galrerel.PluginRegistry.RegisterPlugin(new galrerel.PluginDescriptor("SocialGamingBackend-GooglePlay", "1.0.0", String.Empty));
        }

        public static SocialGamingConnector CreateBackend(string moduleType, string moduleIdentifier) {
            // Each call creates a new connector that forwards work to the named Android Java
            // class.
            return new SocialGamingConnectorJava(moduleIdentifier, moduleType, "com.hg.android.cocos2dx.galrerel.SocialGamingBackendGooglePlay");
        }
    }
}

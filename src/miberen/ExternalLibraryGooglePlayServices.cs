using galrerel;
using UnityEngine;

namespace miberen
{
    [Plugin]
    public class ExternalLibraryGooglePlayServices
    {
        public ExternalLibraryGooglePlayServices() {}

        /**
         * Registers the plugin found in this file.
         */
        public static void RegisterPlugin() {
            // Registers only a name and version descriptor. No module type is added, so no backend
            // is created.
            PluginRegistry.RegisterPlugin(new PluginDescriptor("ExternalLibrary-GooglePlayServices", "6.1.71", string.Empty));
        }
    } // class
} // namespace

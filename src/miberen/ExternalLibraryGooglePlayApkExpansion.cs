using galrerel;
using UnityEngine;

namespace miberen
{
    [Plugin]
    public class ExternalLibraryGooglePlayApkExpansion
    {
        public ExternalLibraryGooglePlayApkExpansion() {}

        /**
         * Registers the plugin found in this file.
         */
        public static void RegisterPlugin() {
            // Registers only a name and version descriptor. No module type is added, so no backend
            // is created.
            PluginRegistry.RegisterPlugin(new PluginDescriptor("ExternalLibrary-GooglePlayApkExpansion", "1.0.0", string.Empty));
        }
    } // class
} // namespace

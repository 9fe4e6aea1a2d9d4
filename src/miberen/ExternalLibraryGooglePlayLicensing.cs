using galrerel;
using UnityEngine;

namespace miberen
{
    [Plugin]
    public class ExternalLibraryGooglePlayLicensing
    {
        public ExternalLibraryGooglePlayLicensing() {}

        /**
         * Registers the plugin found in this file.
         */
        public static void RegisterPlugin() {
            // Registers only a name and version descriptor. No module type is added, so no backend
            // is created.
            PluginRegistry.RegisterPlugin(new PluginDescriptor("ExternalLibrary-GooglePlayLicensing", "1.0.0", string.Empty));
        }
    } // class
} // namespace

using galrerel;
using UnityEngine;

namespace miberen
{
    [Plugin]
    public class ExternalLibrarySponsorpay
    {
        public ExternalLibrarySponsorpay() {}

        /**
         * Registers the plugin found in this file.
         */
        public static void RegisterPlugin() {
            // Registers only a name and version descriptor. No module type is added, so no backend
            // is created.
            PluginRegistry.RegisterPlugin(new PluginDescriptor("ExternalLibrary-Sponsorpay", "7.0.1", string.Empty));
        }
    } // class
} // namespace

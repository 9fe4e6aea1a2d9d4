/*
 * Platform descriptor that matches when the 8 bit is set in the platform mask, reports the
 * language from the current UI culture and takes the application version from PlatformTools.
 */
using System.Globalization;
using UnityEngine;

namespace miberen
{
    /**
     * Holds information about the current platform.
     */
    public class WP8Player : miberen.AbstractPlatform
    {
        public WP8Player() {
        }

        public override bool MatchesPlatform(int platform) {
            return ((platform & 8) == 8);
        }
        
        public override string GetLanguage() {
            // Name is a culture name such as "en-US", not a bare language code.
            return CultureInfo.CurrentUICulture.Name;
        }
        
        public override string GetApplictionVersion() {
            return PlatformTools.GetApplicationVersion();
        }
    } // class
} // namespace

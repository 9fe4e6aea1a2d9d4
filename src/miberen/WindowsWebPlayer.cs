using UnityEngine;

namespace miberen
{
    /**
     * Holds information about the current platform.
     */
    public class WindowsWebPlayer : miberen.AbstractPlatform
    {
        public WindowsWebPlayer() {
        }

        /// <summary>
        /// True when bit 131072 of the platform mask is set; other bits do not matter.
        /// </summary>
        public override bool MatchesPlatform(int platform) {
            return ((platform & 131072) == 131072);
        }
    } // class
} // namespace

using UnityEngine;

namespace miberen
{
    /**
     * Holds information about the current platform.
     */
    public class WindowsPlayer : miberen.AbstractPlatform
    {
        public WindowsPlayer() {
        }

        /// <summary>
        /// True when bit 256 of the platform mask is set; other bits do not matter.
        /// </summary>
        public override bool MatchesPlatform(int platform) {
            return ((platform & 256) == 256);
        }
    } // class
} // namespace

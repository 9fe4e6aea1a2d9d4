using UnityEngine;

namespace miberen
{
    /**
     * Holds information about the current platform.
     */
    public class WiiPlayer : miberen.AbstractPlatform
    {
        public WiiPlayer() {
        }

        /// <summary>
        /// True when bit 16384 of the platform mask is set; other bits do not matter.
        /// </summary>
        public override bool MatchesPlatform(int platform) {
            return ((platform & 16384) == 16384);
        }
    } // class
} // namespace

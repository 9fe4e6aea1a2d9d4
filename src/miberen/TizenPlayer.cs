using UnityEngine;

namespace miberen
{
    /**
     * Holds information about the current platform.
     */
    public class TizenPlayer : miberen.AbstractPlatform
    {
        public TizenPlayer() {
        }

        /// <summary>
        /// True when bit 32 of the platform mask is set; other bits do not matter.
        /// </summary>
        public override bool MatchesPlatform(int platform) {
            return ((platform & 32) == 32);
        }
    } // class
} // namespace

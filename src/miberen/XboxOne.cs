using UnityEngine;

namespace miberen
{
    /**
     * Holds information about the current platform.
     */
    public class XboxOne : miberen.AbstractPlatform
    {
        public XboxOne() {
        }

        /// <summary>
        /// True when bit 2048 of the platform mask is set; other bits do not matter.
        /// </summary>
        public override bool MatchesPlatform(int platform) {
            return ((platform & 2048) == 2048);
        }
    } // class
} // namespace

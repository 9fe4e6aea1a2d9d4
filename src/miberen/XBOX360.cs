using UnityEngine;

namespace miberen
{
    /**
     * Holds information about the current platform.
     */
    public class XBOX360 : miberen.AbstractPlatform
    {
        public XBOX360() {
        }

        /// <summary>
        /// True when bit 1024 of the platform mask is set; other bits do not matter.
        /// </summary>
        public override bool MatchesPlatform(int platform) {
            return ((platform & 1024) == 1024);
        }
    } // class
} // namespace

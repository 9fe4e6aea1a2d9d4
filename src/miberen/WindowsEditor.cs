using UnityEngine;

namespace miberen
{
    /**
     * Holds information about the current platform.
     */
    public class WindowsEditor : miberen.AbstractPlatform
    {
        public WindowsEditor() {
        }

        /// <summary>
        /// True when bit 1 of the platform mask is set; other bits do not matter.
        /// </summary>
        public override bool MatchesPlatform(int platform) {
            return ((platform & 1) == 1);
        }
    } // class
} // namespace

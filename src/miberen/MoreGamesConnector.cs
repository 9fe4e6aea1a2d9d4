namespace miberen
{
    /*
     * Abstract class for MoreGames backends.
     */
    public abstract class MoreGamesConnector : AbstractBackendConnector
    {
        /// <summary>
        /// The integer value travels in native messages and is cast back in MoreGamesManager, so it
        /// must stay fixed.
        /// </summary>
        public enum CallbackMethods {
            CALLBACK_ON_PLAY_BUTTON_CLICKED = 0,
        }

        public MoreGamesConnector(string moduleIdentifier, string moduleType, string moduleClass) : base(moduleIdentifier, moduleType, moduleClass) {
        }

        /*
         * Opens the MoreGames page within the current application window.
         */
        public abstract void DisplayMoreGames();
    } // class
} // namespace

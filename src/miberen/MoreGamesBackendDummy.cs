/*
 * Placeholder more-games connector: Init always succeeds, Dispose does nothing, and
 * DisplayMoreGames at once posts a play-button-clicked message to MoreGamesManager under this
 * module's identifier.
 */
using galrerel;

namespace miberen
{
    public class MoreGamesBackendDummy : MoreGamesConnector
    {
        public MoreGamesBackendDummy(string moduleIdentifier) : base(moduleIdentifier, "dummy", string.Empty) {
        }

        public override bool Init() {
            return true;
        }

        public override void Dispose() {
        }

        public override void DisplayMoreGames() {
            NativeMessageHandler.CreateMessage(MoreGamesManager.Instance, (int) CallbackMethods.CALLBACK_ON_PLAY_BUTTON_CLICKED, 
                ModuleIdentifier);
        }
    } // class
} // namespace

/*
 * Forwards requests to show the more-games page to the connector for a module and relays click
 * events back to listeners. DisplayMoreGames does nothing until the AbstractManager base is
 * initialized, or when GetModule finds no connector. Backends post messages whose integer
 * identifier is read as a MoreGamesConnector.CallbackMethods value; only the play-button case is
 * handled, and it notifies each Delegate registered for the sending module.
 */
using System.Collections.Generic;
using miberen;
using UnityEngine;

namespace galrerel
{
    /**
     * MoreGames plugin facade.
     */
    [Plugin]
    public class MoreGamesManager : AbstractManager<MoreGamesManager, MoreGamesConnector, MoreGamesManager.Delegate>, INativeMessageReceiver
    {
        public MoreGamesManager() {
        }

        /**
         * This method displays the MoreGames page. This method can be triggered by calling
         * a specific module directly or shows the next setup backend, when the module is unassigned.
         */
        public void DisplayMoreGames(string moduleIdentifier = null) {
            if (!IsInitialized) {
                return;
            }

            MoreGamesConnector module = GetModule(moduleIdentifier);
            if (module != null) {
                module.DisplayMoreGames();
            }
        }

        public static void RegisterPlugin() {
            PluginRegistry.RegisterPlugin(new PluginDescriptor("MoreGamesManager", "1.0.0", string.Empty));
        }

        /**
         * INativeMessageReceiver
         */
        public void OnNativeMessageReceived(int messageIdentifier, string moduleIdentifier, string[] messageArguments, byte[] binaryData) {
            // An identifier other than CALLBACK_ON_PLAY_BUTTON_CLICKED matches no case and is
            // ignored.
            MoreGamesConnector.CallbackMethods method = (MoreGamesConnector.CallbackMethods) messageIdentifier;
            switch (method) {
                case MoreGamesConnector.CallbackMethods.CALLBACK_ON_PLAY_BUTTON_CLICKED: {
                    List<Delegate> delegates = GetDelegates(moduleIdentifier);
                    for (int i = 0, length = delegates.Count; i < length; i++) {
                        delegates[i].OnPlayButtonClicked(moduleIdentifier);
                    }
                    break;
                }
            }
        }

        /**
         * AbstractManager
         */
        protected override MoreGamesConnector CreateDummyConnector(string moduleIdentifier) {
            // The dummy answers DisplayMoreGames by posting a play-button click straight away, so
            // listeners fire even with no real backend.
            return new MoreGamesBackendDummy(moduleIdentifier);
        }

        /*
         * Delegate
         */
        public interface Delegate {
            void OnPlayButtonClicked(string moduleIdentifier);
        }
    } // class
} // namespace

using UnityEngine;
using System;

namespace galrerel
{
    /**
     * Show a simple message box with native dialog box.
     */
    public class MessageBox
    {
        public MessageBox() {
        }
    
        /**
         * Show simple dialog box for given infos.
         */
        public static void Show(string title, string message) {
            // The only button is labelled from the T_INFO_OK language key. No actions are given,
            // so no proxy is created.
            Show(title, message, Language.Get("T_INFO_OK"), null, null, null);
        }

        /*
         * Show simple dialog box for given infos and calls given buttonPressed handler when pressed.
         */
        public static void Show(string title, string message, string buttonText, Action buttonPressed) {
            Show(title, message, buttonText, buttonPressed, null, null);
        }

        /**
         * Show dialog box for given infos and calls buttonPressed when default button was pressed
         * or calls cancelButtonPressed when available and cancel button was pressed.
         */
        public static void Show(String title, String message, string defaultButtonText, Action defaultButtonAction,
            string cancelButtonText, Action cancelButtonAction) {

            // A proxy is created only when at least one action exists. With both actions null, the
            // dialog gets a null proxy and no button press is reported back.
            NativeProxy proxy = null;
            if (defaultButtonAction != null || cancelButtonAction != null) {
                proxy = NativeProxy.Create(new MessageBoxNativeCallback(
                    defaultButtonAction, cancelButtonAction));
            }

            Platform.Instance.DisplaySystemDialog(proxy, title, message, defaultButtonText, cancelButtonText);
        }
    } // class MessageBox

    /*
     * Native callback for system dialogs.
     */
    public class MessageBoxNativeCallback : INativeMessageReceiver
    {
        private Action mDefaultAction;
        private Action mCancelAction;

        public MessageBoxNativeCallback(Action defaultAction, Action cancelAction) {
            mDefaultAction = defaultAction;
            mCancelAction = cancelAction;
        }

        /// <summary>
        /// messageArguments[0] names the pressed button. 0 runs the cancel action and 1 runs the
        /// default action. Any other value, or a missing action, does nothing. A null argument
        /// converts to 0 and counts as cancel.
        /// </summary>
        public void OnNativeMessageReceived(int messageIdentifider, string moduleIdentifier, string[] messageArguments, byte[] binaryData) {
            int buttonId = Convert.ToInt32(messageArguments[0]);
            if (buttonId == 0 && mCancelAction != null) {
                mCancelAction();
            } else if (buttonId == 1 && mDefaultAction != null) {
                mDefaultAction();
            }
        }
    } // class MessageBoxNativeCallback
} // namespace

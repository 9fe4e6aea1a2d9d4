/*
 * Passes banner-ad requests to the connector that Module returns for an identifier, and passes
 * native callbacks on to the observers of that identifier. Each request skips the call when Module
 * returns null, and the getters then give false or Vector2.zero. Native messages enter through
 * OnNativeMessageReceived, which casts the message id to AdConnector.CallbackMethods and calls the
 * matching Delegate method on each observer.
 */
using miberen;
using UnityEngine;

namespace galrerel
{
	/// <summary>
	/// Banner ads. Requests do nothing before initialization or when no module matches the
	/// identifier (null is the default module).
	/// </summary>
	public class AdManager : AbstractManager<AdManager, AdConnector, AdManager.Delegate>, INativeMessageReceiver
	{
		/// <summary>
		/// Sent as the ordinal in native messages.
		/// </summary>
		public enum Error {
			/// <summary>
			/// The only member, so it has ordinal 0; the failure argument "0" maps here.
			/// </summary>
			ERROR_NO_FILL
		}

		/// <summary>
		/// Each callback gets the identifier of the module that sent the message, so one observer
		/// can tell several modules apart.
		/// </summary>
		public interface Delegate {
			void OnAdReceived(string moduleIdentifier);
			void OnAdFailed(string moduleIdentifier, Error errorCode);
			void OnPresentAd(string moduleIdentifier);
			void OnAdDismissed(string moduleIdentifier);
			void OnLeaveApplication(string moduleIdentifier);
			void OnRemoveAdButtonPressed(string moduleIdentifier);
		}

		public void RequestAd(string moduleIdentifier = null)
		{
			AdConnector module = Module(moduleIdentifier);
			if (module != null) {
				module.RequestAd();
			}
		}

		public bool GetAdVisibility(string moduleIdentifier = null)
		{
			AdConnector module = Module(moduleIdentifier);
			// The && stops before the connector is asked, so a missing module reads as not
			// visible.
			return module != null && module.GetAdVisibility();
		}

		public void SetAdVisibility(bool visible, string moduleIdentifier = null)
		{
			AdConnector module = Module(moduleIdentifier);
			if (module != null) {
				module.SetAdVisibility(visible);
			}
		}

		/// <summary>
		/// Zero without a module.
		/// </summary>
		public Vector2 GetAdDimension(string moduleIdentifier)
		{
			AdConnector module = Module(moduleIdentifier);
			return module != null ? module.GetAdDimension() : Vector2.zero;
		}

		public void StartRemoveAdButtonAnimation(string moduleIdentifier)
		{
			AdConnector module = Module(moduleIdentifier);
			if (module != null) {
				module.StartRemoveAdButtonAnimation();
			}
		}

		public void StopRemoveAdButtonAnimation(bool resetButton, string moduleIdentifier)
		{
			AdConnector module = Module(moduleIdentifier);
			if (module != null) {
				module.StopRemoveAdButtonAnimation(resetButton);
			}
		}

		/// <summary>
		/// The failure message carries the Error ordinal as decimal text; other ids are ignored.
		/// </summary>
		public void OnNativeMessageReceived(int messageIdentifier, string moduleIdentifier, string[] messageArguments, byte[] binaryData)
		{
			foreach (Delegate observer in GetDelegates(moduleIdentifier)) {
				// The same callback goes to each observer in the order GetDelegates gives them; an
				// id that matches no case calls nothing.
				switch ((AdConnector.CallbackMethods) messageIdentifier) {
					case AdConnector.CallbackMethods.CALLBACK_AD_RECEIVED: observer.OnAdReceived(moduleIdentifier); break;
					// Needs at least one argument holding a decimal integer, or int.Parse throws;
					// a number outside Error still casts without error.
					case AdConnector.CallbackMethods.CALLBACK_AD_FAILED: observer.OnAdFailed(moduleIdentifier, (Error) int.Parse(messageArguments[0])); break;
					case AdConnector.CallbackMethods.CALLBACK_PRESENT_AD: observer.OnPresentAd(moduleIdentifier); break;
					case AdConnector.CallbackMethods.CALLBACK_AD_DISMISSED: observer.OnAdDismissed(moduleIdentifier); break;
					case AdConnector.CallbackMethods.CALLBACK_LEAVE_APPLICATION: observer.OnLeaveApplication(moduleIdentifier); break;
					case AdConnector.CallbackMethods.CALLBACK_REMOVE_AD_BUTTON_PRESSED: observer.OnRemoveAdButtonPressed(moduleIdentifier); break;
				}
			}
		}

		/// <summary>
		/// Gives the base manager an AdBackendDummy bound to the same identifier whenever it asks
		/// for a dummy connector.
		/// </summary>
		protected override AdConnector CreateDummyConnector(string moduleIdentifier)
		{
			return new AdBackendDummy(moduleIdentifier);
		}
	}
}

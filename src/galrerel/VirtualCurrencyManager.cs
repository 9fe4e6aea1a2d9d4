using miberen;

namespace galrerel
{
	/// <summary>
	/// Offer walls that pay out coins.
	/// </summary>
	public class VirtualCurrencyManager : AbstractManager<VirtualCurrencyManager, VirtualCurrencyConnector, VirtualCurrencyManager.Delegate>, INativeMessageReceiver
	{
		public interface Delegate {
			void OnCurrencyUpdate(string moduleIdentifier, int deltaCoins);
			void OnOfferwallClosed(string moduleIdentifier);
		}

		/// <summary>
		/// Does nothing before initialization or when no module matches the identifier.
		/// </summary>
		public void RequestOffers(string moduleIdentifier)
		{
			VirtualCurrencyConnector module = Module(moduleIdentifier);
			if (module != null) {
				module.RequestOffers();
			}
		}

		/// <summary>
		/// The currency update carries the coin delta as decimal text.
		/// </summary>
		public void OnNativeMessageReceived(int messageIdentifier, string moduleIdentifier, string[] messageArguments, byte[] binaryData)
		{
			foreach (Delegate observer in GetDelegates(moduleIdentifier)) {
				switch ((VirtualCurrencyConnector.CallbackMethods) messageIdentifier) {
					case VirtualCurrencyConnector.CallbackMethods.CALLBACK_CURRENCY_UPDATE: observer.OnCurrencyUpdate(moduleIdentifier, int.Parse(messageArguments[0])); break;
					case VirtualCurrencyConnector.CallbackMethods.CALLBACK_OFFERWALL_CLOSED: observer.OnOfferwallClosed(moduleIdentifier); break;
				}
			}
		}

		protected override VirtualCurrencyConnector CreateDummyConnector(string moduleIdentifier)
		{
			return new VirtualCurrencyBackendDummy(moduleIdentifier);
		}
	}
}

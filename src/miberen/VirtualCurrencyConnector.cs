namespace miberen
{
	/// <summary>
	/// Abstract class for offer wall backends.
	/// </summary>
	public abstract class VirtualCurrencyConnector : AbstractBackendConnector
	{
		/// <summary>
		/// The values travel in native messages and are cast back in VirtualCurrencyManager.
		/// </summary>
		public enum CallbackMethods {
			CALLBACK_CURRENCY_UPDATE = 0,
			CALLBACK_OFFERWALL_CLOSED = 1
		}

		public VirtualCurrencyConnector(string moduleIdentifier, string moduleType, string moduleClass) : base(moduleIdentifier, moduleType, moduleClass)
		{
		}

		public abstract void RequestOffers();
	}
}

using galrerel;

namespace miberen
{
	/// <summary>
	/// No offer wall: a request reports the wall closed at once, with no currency earned.
	/// </summary>
	public class VirtualCurrencyBackendDummy : VirtualCurrencyConnector
	{
		public VirtualCurrencyBackendDummy(string moduleIdentifier) : base(moduleIdentifier, "dummy", string.Empty)
		{
		}

		public override void RequestOffers()
		{
			NativeMessageHandler.CreateMessage(VirtualCurrencyManager.Instance, (int) CallbackMethods.CALLBACK_OFFERWALL_CLOSED, ModuleIdentifier);
		}
	}
}

/*
 * Answers billing requests with fixed messages addressed to BillingManager, with no store behind
 * it. Its Init skips the base item loading, so its item table stays empty.
 */
using System;

using com.hg.unityinterface;
using galrerel;
using UnityEngine;

namespace miberen
{
	public class BillingBackendDummy : BillingConnector
	{
		public BillingBackendDummy(string moduleIdentifier) : 
			base(moduleIdentifier, "dummy", String.Empty)
		{
		}
		
		public override bool Init()
		{
			return true;
		}

		public override void Dispose()
		{
		}
		
		public override void RequestInAppPurchaseAvailable()
		{
			// Sends "0", which the manager reads as purchases unsupported.
			NativeMessageHandler.CreateMessage(BillingManager.Instance, (int)CallbackMethods.CALLBACK_FIRE_ON_INAPP_PURCHASE_SUPPORTED, ModuleIdentifier, "0");
		}
		
		public override void RequestItemInformation()
		{
			NativeMessageHandler.CreateMessage(BillingManager.Instance, (int)CallbackMethods.CALLBACK_FIRE_ON_RECEIVED_ITEM_INFORMATION_FINISHED, ModuleIdentifier);
		}
		
		public override void RequestRestoreTransactions()
		{
		}
		
		public override void RequestPurchase(string itemIdentifier)
		{
			// The manager reads this second argument as an Error, so 5 reaches observers as
			// ERROR_DEVELOPER_ERROR.
			int quantity = 5;
			NativeMessageHandler.CreateMessage(BillingManager.Instance, (int)CallbackMethods.CALLBACK_FIRE_ON_FAILED_TRANSACTION,  ModuleIdentifier, itemIdentifier, quantity.ToString());
		}
	}
}

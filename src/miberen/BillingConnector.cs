/*
 * Base class for billing backends. It owns one module's item table, fills it from backend data at
 * Init, and later receives names and prices for those items. Subclasses implement the four request
 * calls, and their replies come back to BillingManager as CallbackMethods messages.
 */
using System.Collections.Generic;

using com.hg.unityinterface;
using galrerel;

namespace miberen {
	public abstract class BillingConnector : AbstractBackendConnector{

		/// <summary>
		/// These values are the message ids that BillingManager casts back from integers, so their
		/// order must match whatever sends them.
		/// </summary>
		public enum CallbackMethods{
			CALLBACK_FIRE_ON_COMPLETE_TRANSACTION = 0,
			CALLBACK_FIRE_ON_FAILED_TRANSACTION,
			CALLBACK_FIRE_ON_RESTORE_TRANSACTION,
			CALLBACK_FIRE_ON_INAPP_PURCHASE_SUPPORTED,
			CALLBACK_FIRE_ON_RECEIVED_ITEM_INFORMATION_FINISHED,
			CALLBACK_FIRE_ON_RECEIVED_ITEM_INFORMATION,		
		}

		public BillingConnector(string moduleIdentifier, string moduleType, string moduleClass) : 
			base(moduleIdentifier, moduleType, moduleClass)
		{
			AvailableItems = new Dictionary<string, BillingManager.PurchaseItem>();
		}
		
		public override bool Init()
		{
			int index = 0;
			while(true)
			{
				// Keys run billingmanager.consumable.item.0, .1 and so on; the first missing or
				// empty value ends the list, so a gap hides every later index.
				string key = BillingManager.BACKEND_KEY_CONSUMABLE_ITEM + "." + index;
				string identifier = Utility.GetStringProperty(key, BillingManager.Instance.GetBackendData(ModuleIdentifier));
				if(string.IsNullOrEmpty(identifier))
					break;
				BillingManager.PurchaseItem item = new BillingManager.PurchaseItem(identifier, true);
				// Dictionary.Add throws if the same identifier appears twice, including once as
				// consumable and once as managed.
				AvailableItems.Add(identifier, item);
				index++;
			}
			
			index = 0;
			while(true)
			{
				string key = BillingManager.BACKEND_KEY_MANAGED_ITEM + "." + index;
				string identifier = Utility.GetStringProperty(key, BillingManager.Instance.GetBackendData(ModuleIdentifier));
				if(string.IsNullOrEmpty(identifier))
					break;
				BillingManager.PurchaseItem item = new BillingManager.PurchaseItem(identifier, false);
				AvailableItems.Add(identifier,item);
				index++;
			}
			return true;
		}

		public void fireOnAddItemInformation( string itemIdentifier, string itemName, string itemPrice )
		{
			BillingManager.PurchaseItem purchaseItem = null;
			// Information for identifiers not loaded at Init is dropped.
			if(AvailableItems.TryGetValue(itemIdentifier, out purchaseItem)){
				purchaseItem.setItemName(itemName);
				purchaseItem.setItemPrice(itemPrice);
			}
		}

		public Dictionary<string, BillingManager.PurchaseItem> AvailableItems
		{
			get;
			private set;
		}
		
		public abstract void RequestInAppPurchaseAvailable();
		public abstract void RequestItemInformation();
		public abstract void RequestRestoreTransactions();

		public abstract void RequestPurchase(string itemIdentifier);

	};
}

/*
 * Routes in-app purchase requests from game code to a per-module billing connector, and turns the
 * numbered native messages that come back into calls on the registered observers. Each Request
 * method looks up the connector for a module identifier and forwards the call to it. Nothing
 * happens before initialization or when no connector is found. Replies arrive through
 * OnNativeMessageReceived, where the message id selects a case and the string arguments are parsed
 * into a PurchaseInfo. Item names and prices are written into the connector's item table as
 * item-information messages arrive, and observers are told only when the finished message comes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using System.Security.Cryptography;

using com.hg.unityinterface;

using miberen;

namespace galrerel {
	[Plugin]
	public class BillingManager : AbstractManager<BillingManager, BillingConnector, BillingManager.Delegate>, INativeMessageReceiver{

		/// <summary>
		/// Prefix for the numbered backend keys that list consumable items; BillingConnector.Init
		/// appends ".0", ".1" and so on.
		/// </summary>
		public const string BACKEND_KEY_CONSUMABLE_ITEM = "billingmanager.consumable.item";
		public const string BACKEND_KEY_MANAGED_ITEM = "billingmanager.managed.item";

		/// <summary>
		/// Failure messages carry this enum as its integer position, so reordering the members
		/// changes how received codes are read.
		/// </summary>
		public enum Error{
			ERROR_NO_ERROR,
			ERROR_USER_CANCELED,
			ERROR_NETWORK_ERROR,
			ERROR_BILLING_NOT_SUPPORTED,
			ERROR_ITEM_UNAVAILABLE,
			ERROR_DEVELOPER_ERROR,
			ERROR_ITEM_ALREADY_OWNED,
			ERROR_ITEM_NOT_OWNED,
			ERROR_UNKNOWN
		}

		/// <summary>
		/// Built fresh for each transaction message and shared by every observer notified for that
		/// message.
		/// </summary>
		public class PurchaseInfo
		{
			public string itemIdentifier;
			public Error errorCode;
			public int quantity;
			
			public PurchaseInfo()
			{
				errorCode = Error.ERROR_NO_ERROR;
				quantity = 0;
			}
		};

		/// <summary>
		/// Name and price start empty and are filled in only when item information for this
		/// identifier is received.
		/// </summary>
		public class PurchaseItem
		{
			private string itemIdentifier_;
			private bool isConsumeable_;
			private string itemName_;
			private string itemPrice_;


			public PurchaseItem(string itemIdentifier, bool isConsumeable)
			{
				itemIdentifier_ = itemIdentifier;
				isConsumeable_ = isConsumeable;
				itemName_ = String.Empty;
				itemPrice_ = String.Empty;
			}

			public string getItemIdentifier()
			{
				return itemIdentifier_;
			}
			
			public bool getIsConsumeable()
			{
				return isConsumeable_;
			}

			public string getItemName()
			{
				return itemName_;
			}

			public void setItemName(string itemName)
			{
				itemName_ = itemName;
			}

			public string getItemPrice()
			{
				return itemPrice_;
			}

			public void setItemPrice(string itemPrice)
			{
				itemPrice_ = itemPrice;
			}
		}

		/// <summary>
		/// Observers registered for a module receive these calls from OnNativeMessageReceived, each
		/// with the identifier of the module the message came from.
		/// </summary>
		public interface Delegate{
			void OnInAppPurchaseAvailable(string moduleIdentifier, bool inAppPurchaseAvailable);
			void OnPurchaseSuccess(string moduleIdentifier, PurchaseInfo info);
			void OnPurchaseRestored(string moduleIdentifier, PurchaseInfo info);
			void OnPurchaseFailure(string moduleIdentifier, PurchaseInfo info);
			void OnReceivedProductInformation(string moduleIdentifier);
		};

		public void RequestInAppPurchaseAvailable(string moduleIdentifier=null)
		{
			if(IsInitialized){
				BillingConnector connector = GetModule(moduleIdentifier);
				if(connector != null){
					connector.RequestInAppPurchaseAvailable();
				}
			}
		}

		public void RequestRestoreTransactions(string moduleIdentifier=null)
		{	
			if(IsInitialized){
				BillingConnector connector = GetModule(moduleIdentifier);
				if(connector != null){
					connector.RequestRestoreTransactions();
				}
			}
		}

		public void RequestPurchase(string itemId, string moduleIdentifier=null )
		{
			if(IsInitialized){
				BillingConnector connector = GetModule(moduleIdentifier);
				if(connector != null){
					connector.RequestPurchase(itemId);
				}
			}

		}

		public void RequestItemInformation(string moduleIdentifier=null)
		{
			if(IsInitialized){
				BillingConnector connector = GetModule(moduleIdentifier);
				if(connector != null){
					connector.RequestItemInformation();
				}
			}
		}

		/// <summary>
		/// Returns the connector's own dictionary, so changes made by the caller are seen by the
		/// connector; a new empty dictionary is returned when not initialized or when no connector
		/// exists.
		/// </summary>
		public Dictionary<string, PurchaseItem> GetAvailableItems(string moduleIdentifier=null)
		{
			if(IsInitialized){
				BillingConnector connector = GetModule(moduleIdentifier);
				if(connector != null){
					return connector.AvailableItems;
				}
			}
			return new Dictionary<string, PurchaseItem>();
		}

        public static void RegisterPlugin() 
        {
            PluginRegistry.RegisterPlugin(new PluginDescriptor("BillingManager", "1.0.0", String.Empty));
        }

		public void OnNativeMessageReceived(int messageIdentifier, string moduleIdentifier, string[] messageArguments, byte[] binaryData)
		{
			// The id is cast straight to the enum; a value that matches no case is ignored without
			// error.
			BillingConnector.CallbackMethods callback = (BillingConnector.CallbackMethods)messageIdentifier;
			switch(callback)
			{
				case BillingConnector.CallbackMethods.CALLBACK_FIRE_ON_COMPLETE_TRANSACTION:
				{
					PurchaseInfo purchaseInfo = new PurchaseInfo();
					purchaseInfo.itemIdentifier = messageArguments[0];
					// Arguments are the item id, then the quantity; int.Parse throws on a
					// non-numeric value, and a short argument array throws before any observer is
					// called.
					purchaseInfo.quantity = int.Parse(messageArguments[1]);
					purchaseInfo.errorCode = Error.ERROR_NO_ERROR;

					List<Delegate> observers = GetDelegates(moduleIdentifier);					
					for (int i = 0, len = observers.Count; i < len; i++)
					{
						observers[i].OnPurchaseSuccess(moduleIdentifier, purchaseInfo);
					}
					break;
				}
					
				case BillingConnector.CallbackMethods.CALLBACK_FIRE_ON_FAILED_TRANSACTION:
				{
					PurchaseInfo purchaseInfo = new PurchaseInfo();
					purchaseInfo.itemIdentifier = messageArguments[0];
					// Here the second argument is the Error position, so "5" becomes
					// ERROR_DEVELOPER_ERROR; quantity stays zero for failures.
					purchaseInfo.errorCode = (Error)int.Parse(messageArguments[1]);
					purchaseInfo.quantity = 0;
					List<Delegate> observers = GetDelegates(moduleIdentifier);
					for (int i = 0, len = observers.Count; i < len; i++)
					{
						observers[i].OnPurchaseFailure(moduleIdentifier, purchaseInfo);
					}
					break;
				}
					
				case BillingConnector.CallbackMethods.CALLBACK_FIRE_ON_RESTORE_TRANSACTION:
				{
					PurchaseInfo purchaseInfo = new PurchaseInfo();
					purchaseInfo.itemIdentifier = messageArguments[0];
					purchaseInfo.quantity = int.Parse(messageArguments[1]);
					purchaseInfo.errorCode = Error.ERROR_NO_ERROR;
					
					List<Delegate> observers = GetDelegates(moduleIdentifier);
					for (int i = 0, len = observers.Count; i < len; i++)
					{
						observers[i].OnPurchaseRestored(moduleIdentifier, purchaseInfo);
					}
					break;
				}

				case BillingConnector.CallbackMethods.CALLBACK_FIRE_ON_INAPP_PURCHASE_SUPPORTED:
				{
					// Any nonzero number counts as supported; only "0" counts as unsupported.
					bool enabled = (int.Parse(messageArguments[0]) == 0) ? false : true;
					List<Delegate> observers = GetDelegates(moduleIdentifier);
					for (int i = 0, len = observers.Count; i < len; i++)
					{
						observers[i].OnInAppPurchaseAvailable(moduleIdentifier, enabled);
					}
					break;
				}

				case BillingConnector.CallbackMethods.CALLBACK_FIRE_ON_RECEIVED_ITEM_INFORMATION:
				{
					string itemId = messageArguments[0];
					string itemName = messageArguments[1];
					string itemPrice = messageArguments[2];
					// Per-item messages only update the connector's table and notify nobody;
					// observers learn of the new data from the finished message below.
					BillingConnector c = GetModule(moduleIdentifier);
					if(c != null){
						c.fireOnAddItemInformation(itemId, itemName, itemPrice);
					}
					break;
				}
				case BillingConnector.CallbackMethods.CALLBACK_FIRE_ON_RECEIVED_ITEM_INFORMATION_FINISHED:
				{
					List<BillingManager.Delegate> delegates = GetDelegates(moduleIdentifier);
					for (int i = 0, len = delegates.Count; i < len; i++)
					{
						delegates[i].OnReceivedProductInformation(moduleIdentifier);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Supplies a connector that answers requests locally with fixed replies.
		/// </summary>
		protected override BillingConnector CreateDummyConnector(string moduleIdentifier)
		{
			return new BillingBackendDummy(moduleIdentifier);
		}		
	}
}

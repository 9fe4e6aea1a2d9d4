/*
 * Forwards billing requests for one module to static methods of an Android Java class, which
 * reports results back to BillingManager through a proxy. Every instance shares the Java class
 * handle and a count of live connectors.
 */
using UnityEngine;

using miberen;
using galrerel;

using com.hg.unityinterface;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace miberen {
	internal class BillingConnectorJava : BillingConnector {
		private static AndroidJavaClass sManagerClass = null;
		private static int sConnectorCount = 0;

		public BillingConnectorJava(string moduleIdentifier, string moduleType, string moduleClass) : 
			base(moduleIdentifier, moduleType, moduleClass)
		{
			ConfigureStaticData();
		}

		public static void ConfigureStaticData()
		{
			if(sManagerClass == null){
				sManagerClass = new AndroidJavaClass("com.hg.android.cocos2dx.galrerel.BillingManager");
			}
			// only forward the native messages to the BillingManager if there is at least one connector to revceive them
			if( sConnectorCount == 0 ){
				sManagerClass.CallStatic("configure", NativeProxy.Create(BillingManager.Instance));
			}
			// The count rises with each constructed connector and falls only through Dispose; once
			// it returns to zero, the next connector configures the proxy again.
			sConnectorCount++;
		}
		
		public static void DisposeStaticData()
		{
			sConnectorCount--;
		}

		public override bool Init()
		{
			// The item table is loaded from backend data first; the value returned is the Java
			// side's result, and the base result is ignored.
			base.Init();
			return sManagerClass.CallStatic<bool>("init", ModuleIdentifier, ModuleClass, convertDictionary(BillingManager.Instance.GetBackendData(ModuleIdentifier)));
		}
        public override void Dispose()
        {
        	sManagerClass.CallStatic("dispose", ModuleIdentifier);
			DisposeStaticData();
        }

        public override void RequestInAppPurchaseAvailable() {		
			sManagerClass.CallStatic("requestInAppPurchaseSupported", ModuleIdentifier);
        }
		
		public override void RequestItemInformation() {
			sManagerClass.CallStatic("requestItemInformation", ModuleIdentifier);
		}

        public override void RequestRestoreTransactions() {	       	
			sManagerClass.CallStatic("requestRestorePurchases", ModuleIdentifier);
        }

        public override void RequestPurchase(string itemIdentifier) {
	       	sManagerClass.CallStatic("requestPurchase", ModuleIdentifier, itemIdentifier);
        }
    }
}

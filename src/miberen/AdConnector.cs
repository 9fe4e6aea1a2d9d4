using UnityEngine;

namespace miberen
{
	/// <summary>
	/// Abstract class for banner ad backends.
	/// </summary>
	public abstract class AdConnector : AbstractBackendConnector
	{
		/// <summary>
		/// The values travel in native messages and are cast back in AdManager.
		/// </summary>
		public enum CallbackMethods {
			CALLBACK_AD_RECEIVED = 0,
			CALLBACK_AD_FAILED = 1,
			CALLBACK_PRESENT_AD = 2,
			CALLBACK_AD_DISMISSED = 3,
			CALLBACK_LEAVE_APPLICATION = 4,
			CALLBACK_REMOVE_AD_BUTTON_PRESSED = 5
		}

		public AdConnector(string moduleIdentifier, string moduleType, string moduleClass) : base(moduleIdentifier, moduleType, moduleClass)
		{
		}

		public abstract void RequestAd();
		public abstract bool GetAdVisibility();
		public abstract void SetAdVisibility(bool visible);
		public abstract Vector2 GetAdDimension();
		public abstract void StartRemoveAdButtonAnimation();
		public abstract void StopRemoveAdButtonAnimation(bool resetButton);
	}
}

using galrerel;
using UnityEngine;

namespace miberen
{
	/// <summary>
	/// No banner: every request fails with ERROR_NO_FILL, the banner stays hidden and takes no space.
	/// </summary>
	public class AdBackendDummy : AdConnector
	{
		public AdBackendDummy(string moduleIdentifier) : base(moduleIdentifier, "dummy", string.Empty)
		{
		}

		public override void RequestAd()
		{
			int error = (int) AdManager.Error.ERROR_NO_FILL;
			NativeMessageHandler.CreateMessage(AdManager.Instance, (int) CallbackMethods.CALLBACK_AD_FAILED, ModuleIdentifier, error.ToString());
		}

		public override bool GetAdVisibility()
		{
			return false;
		}

		public override void SetAdVisibility(bool visible)
		{
		}

		public override Vector2 GetAdDimension()
		{
			return Vector2.zero;
		}

		public override void StartRemoveAdButtonAnimation()
		{
		}

		public override void StopRemoveAdButtonAnimation(bool resetButton)
		{
		}
	}
}

using System.Globalization;
using galrerel;
using UnityEngine;

namespace miberen
{
	/// <summary>
	/// Holds information about the current platform and its system services. The defaults are
	/// those of a platform without native dialogs, notifications or vibration.
	/// </summary>
	public abstract class AbstractPlatform
	{
		/// <summary>
		/// True when this platform's bit is set in the module platform mask.
		/// </summary>
		public abstract bool MatchesPlatform(int platform);

		public virtual string GetLanguage()
		{
			return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		}

		public virtual string GetApplictionVersion()
		{
			return PlatformTools.GetApplicationVersion();
		}

		public virtual bool HasVibration()
		{
			return false;
		}

		public virtual void RequestNotificationPermission()
		{
		}

		/// <summary>
		/// No native notifications here: scheduling and clearing are logged, and nothing is shown.
		/// </summary>
		public virtual void ScheduleSystemNotification(string title, string message, string soundName, string iconName, bool displayBadge, int delayInSeconds)
		{
			Debug.Log("Notification in " + delayInSeconds + " s: " + title + ": " + message);
		}

		public virtual void RemoveAllSystemNotifications()
		{
			Debug.Log("Notifications cleared");
		}

		/// <summary>
		/// No native dialog here: the dialog is logged and no button press is reported back.
		/// </summary>
		public virtual void DisplaySystemDialog(NativeProxy proxy, string title, string message, string defaultButtonText, string cancelButtonText)
		{
			Debug.Log(title + ": " + message);
		}
	}
}

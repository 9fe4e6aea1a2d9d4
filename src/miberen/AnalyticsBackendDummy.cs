/*
 * Both calls return at once and keep none of their arguments, so views and events logged through
 * this module leave no record.
 */
using System.Collections.Generic;

namespace miberen
{
	/// <summary>
	/// Sends nothing anywhere.
	/// </summary>
	public class AnalyticsBackendDummy : AnalyticsConnector
	{
		public AnalyticsBackendDummy(string moduleIdentifier) : base(moduleIdentifier, "dummy", string.Empty)
		{
		}

		public override void EnterView(string view)
		{
		}

		public override void LogEventWithParameters(string category, string action, string label, Dictionary<string, string> parameters)
		{
		}
	}
}

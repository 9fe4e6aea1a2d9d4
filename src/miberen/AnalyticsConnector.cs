/*
 * Base for analytics modules: a subclass reports screen views through EnterView and events through
 * LogEventWithParameters, which carries category, action, label and an extra string map.
 */
using System.Collections.Generic;

namespace miberen
{
	/// <summary>
	/// Abstract class for analytics backends.
	/// </summary>
	public abstract class AnalyticsConnector : AbstractBackendConnector
	{
		public AnalyticsConnector(string moduleIdentifier, string moduleType, string moduleClass) : base(moduleIdentifier, moduleType, moduleClass)
		{
		}

		public abstract void EnterView(string view);
		public abstract void LogEventWithParameters(string category, string action, string label, Dictionary<string, string> parameters);
	}
}

/*
 * Sends each view and event to the connectors the manager lists, in the order GetModules gives;
 * with no modules, the calls do nothing.
 */
using System.Collections.Generic;
using miberen;

namespace galrerel
{
	/// <summary>
	/// Analytics: views and events go to every module.
	/// </summary>
	public class AnalyticsManager : AbstractManager<AnalyticsManager, AnalyticsConnector, object>
	{
		public void EnterView(string view)
		{
			foreach (AnalyticsConnector module in Modules()) {
				module.EnterView(view);
			}
		}

		public void LogEventWithParameters(string category, string action, string label, Dictionary<string, string> parameters)
		{
			foreach (AnalyticsConnector module in Modules()) {
				module.LogEventWithParameters(category, action, label, parameters);
			}
		}

		private List<AnalyticsConnector> Modules()
		{
			// GetModule is called again for each identifier on every call, so each call uses the
			// modules as they are at that moment.
			return GetModules().ConvertAll(moduleIdentifier => GetModule(moduleIdentifier));
		}

		protected override AnalyticsConnector CreateDummyConnector(string moduleIdentifier)
		{
			return new AnalyticsBackendDummy(moduleIdentifier);
		}
	}
}

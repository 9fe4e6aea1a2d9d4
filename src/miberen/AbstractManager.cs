using System.Collections.Generic;
using galrerel;

namespace miberen
{
	/// <summary>
	/// Singleton base of the plugin managers. Holds the manager's modules by identifier, in the
	/// order of the module configuration, their backend data, and the delegates per module
	/// (delegates added without an identifier hear every module).
	/// </summary>
	public abstract class AbstractManager<TManager, TConnector, TDelegate> : IManager
		where TManager : AbstractManager<TManager, TConnector, TDelegate>, new()
		where TConnector : AbstractBackendConnector
	{
		private static TManager instance;

		private List<string> moduleIdentifiers = new List<string>();
		private Dictionary<string, TConnector> modules = new Dictionary<string, TConnector>();
		private Dictionary<string, Dictionary<string, string>> backendData = new Dictionary<string, Dictionary<string, string>>();
		private Dictionary<string, List<TDelegate>> delegates = new Dictionary<string, List<TDelegate>>();
		private List<TDelegate> globalDelegates = new List<TDelegate>();

		public static TManager Instance {
			get {
				if (instance == null) {
					instance = new TManager();
				}
				return instance;
			}
		}

		/// <summary>
		/// Disposes the instance; the next Instance access builds a fresh one.
		/// </summary>
		public static void DestroyInstance()
		{
			if (instance != null) {
				instance.Dispose();
				instance = null;
			}
		}

		public bool IsInitialized { get; private set; }

		/// <summary>
		/// Creates every configured module of this manager with the first registered module type
		/// that fits this platform (a mask of -1: every platform), else with the dummy connector, then initializes them all, so
		/// a module may look up the others in its Init. A module whose Init fails is replaced by
		/// a dummy.
		/// </summary>
		public virtual void Init()
		{
			if (IsInitialized) {
				return;
			}
			foreach (PluginRegistry.ModuleConfiguration module in PluginRegistry.GetModuleConfigurations(typeof(TManager))) {
				TConnector connector = null;
				foreach (KeyValuePair<string, int> type in module.Types) {
					if (connector == null && (type.Value == -1 || Platform.Instance.MatchesPlatform(type.Value))) {
						connector = PluginRegistry.CreateConnector(typeof(TManager), type.Key, module.Identifier) as TConnector;
					}
				}
				AddModule(module.Identifier, connector ?? CreateDummyConnector(module.Identifier));
			}
			foreach (string moduleIdentifier in GetModules()) {
				modules[moduleIdentifier].Init();
			}
			IsInitialized = true;
		}

		/// <summary>
		/// Disposes and drops every module; the manager is uninitialized until Init runs again.
		/// </summary>
		public virtual void Dispose()
		{
			foreach (TConnector connector in modules.Values) {
				connector.Dispose();
			}
			modules.Clear();
			moduleIdentifiers.Clear();
			IsInitialized = false;
		}

		protected abstract TConnector CreateDummyConnector(string moduleIdentifier);

		/// <summary>
		/// Adds (or replaces) a module for the platforms of the mask; on other platforms nothing
		/// is created. A type not registered for this manager gives the dummy connector.
		/// </summary>
		public void CreateModule(string moduleIdentifier, string moduleType, int platformMask)
		{
			if (!Platform.Instance.MatchesPlatform(platformMask)) {
				return;
			}
			TConnector connector = PluginRegistry.CreateConnector(typeof(TManager), moduleType, moduleIdentifier) as TConnector;
			AddModule(moduleIdentifier, connector ?? CreateDummyConnector(moduleIdentifier));
			modules[moduleIdentifier].Init();
		}

		private void AddModule(string moduleIdentifier, TConnector connector)
		{
			if (!modules.ContainsKey(moduleIdentifier)) {
				moduleIdentifiers.Add(moduleIdentifier);
			}
			modules[moduleIdentifier] = connector;
		}

		public List<string> GetModules()
		{
			return new List<string>(moduleIdentifiers);
		}

		/// <summary>
		/// Null gives the default module, the first one; an unknown identifier gives null.
		/// </summary>
		public TConnector GetModule(string moduleIdentifier = null)
		{
			if (moduleIdentifier == null) {
				return moduleIdentifiers.Count > 0 ? modules[moduleIdentifiers[0]] : null;
			}
			TConnector connector;
			modules.TryGetValue(moduleIdentifier, out connector);
			return connector;
		}

		/// <summary>
		/// GetModule, but null before initialization.
		/// </summary>
		protected TConnector Module(string moduleIdentifier)
		{
			return IsInitialized ? GetModule(moduleIdentifier) : null;
		}

		/// <summary>
		/// A listener is added once per identifier; null listeners are ignored.
		/// </summary>
		public void AddDelegate(TDelegate listener, string moduleIdentifier = null)
		{
			if (listener == null) {
				return;
			}
			List<TDelegate> list = globalDelegates;
			if (moduleIdentifier != null && !delegates.TryGetValue(moduleIdentifier, out list)) {
				list = delegates[moduleIdentifier] = new List<TDelegate>();
			}
			if (!list.Contains(listener)) {
				list.Add(listener);
			}
		}

		/// <summary>
		/// A new list: the listeners of every module, then those of this one.
		/// </summary>
		public List<TDelegate> GetDelegates(string moduleIdentifier)
		{
			List<TDelegate> result = new List<TDelegate>(globalDelegates);
			List<TDelegate> list;
			if (moduleIdentifier != null && delegates.TryGetValue(moduleIdentifier, out list)) {
				result.AddRange(list);
			}
			return result;
		}

		/// <summary>
		/// The module's live key/value data, first copied from the module configuration; changes
		/// made before Init reach the modules it creates.
		/// </summary>
		public Dictionary<string, string> GetBackendData(string moduleIdentifier)
		{
			Dictionary<string, string> data;
			if (!backendData.TryGetValue(moduleIdentifier, out data)) {
				data = backendData[moduleIdentifier] = PluginRegistry.GetBackendData(typeof(TManager), moduleIdentifier);
			}
			return data;
		}

		public void SetBackendData(string moduleIdentifier, string key, string value)
		{
			GetBackendData(moduleIdentifier)[key] = value;
		}
	}
}

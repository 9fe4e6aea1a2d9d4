/*
 * Keeps static registry state shared by all managers. Startup fills it once: the [Plugin] classes'
 * RegisterPlugin methods call back into RegisterPlugin and RegisterModuleType, and then the XML
 * resource is parsed into configuration. Managers then query it by their own Type.
 * GetModuleConfigurations and GetBackendData read configuration, and CreateConnector builds a
 * connector through the factory registered for a module type name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using miberen;
using UnityEngine;

namespace galrerel
{
	/// <summary>
	/// Registers the plugins and their module types, and holds the module configuration: for each
	/// module identifier its manager, the module types it may be built with (each for the
	/// platforms of a mask) and its backend data.
	/// </summary>
	public class PluginRegistry
	{
		private const string CONFIGURATION_PATH = "PluginModules";

		internal class ModuleConfiguration
		{
			public string Identifier;
			public string Manager;
			/// <summary>
			/// Pairs of type name and platform mask. The mask is -1, all bits set, when the
			/// platforms attribute is absent or empty.
			/// </summary>
			public List<KeyValuePair<string, int>> Types = new List<KeyValuePair<string, int>>();
			public Dictionary<string, string> Data = new Dictionary<string, string>();
		}

		/// <summary>
		/// Set before any work, so a later call returns at once even if the first run threw
		/// partway.
		/// </summary>
		private static bool started;
		private static List<PluginDescriptor> plugins = new List<PluginDescriptor>();
		private static Dictionary<Type, List<ModuleDescriptor>> moduleTypes = new Dictionary<Type, List<ModuleDescriptor>>();
		private static List<ModuleConfiguration> configuration = new List<ModuleConfiguration>();

		/// <summary>
		/// Runs once: calls RegisterPlugin() of every [Plugin] class, then reads the module
		/// configuration.
		/// </summary>
		public static void Startup()
		{
			if (started) {
				return;
			}
			started = true;
			foreach (Type type in typeof(PluginRegistry).Assembly.GetTypes()) {
				if (type.IsDefined(typeof(PluginAttribute), false)) {
					// Only classes that carry the attribute themselves count, not subclasses. A
					// class without a public static parameterless RegisterPlugin makes GetMethod
					// return null, and Invoke then throws.
					type.GetMethod("RegisterPlugin", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null).Invoke(null, null);
				}
			}
			XmlDocument document = new XmlDocument();
			document.LoadXml(((TextAsset) Resources.Load(CONFIGURATION_PATH)).text);
			// GetElementsByTagName searches all descendants, so module, type and data elements are
			// found at any depth.
			foreach (XmlElement element in document.DocumentElement.GetElementsByTagName("module")) {
				ModuleConfiguration module = new ModuleConfiguration();
				module.Identifier = element.GetAttribute("id");
				module.Manager = element.GetAttribute("manager");
				foreach (XmlElement type in element.GetElementsByTagName("type")) {
					string platforms = type.GetAttribute("platforms");
					// A non-numeric platforms value makes int.Parse throw and ends Startup.
					module.Types.Add(new KeyValuePair<string, int>(type.GetAttribute("name"), platforms.Length > 0 ? int.Parse(platforms) : -1));
				}
				foreach (XmlElement data in element.GetElementsByTagName("data")) {
					// A repeated key keeps the last value.
					module.Data[data.GetAttribute("key")] = data.GetAttribute("value");
				}
				configuration.Add(module);
			}
		}

		public static void RegisterPlugin(PluginDescriptor descriptor)
		{
			plugins.Add(descriptor);
		}

		public static void RegisterModuleType(ModuleDescriptor descriptor, Type managerType)
		{
			List<ModuleDescriptor> list;
			if (!moduleTypes.TryGetValue(managerType, out list)) {
				// The chained assignment stores the new list and keeps it for the Add below.
				list = moduleTypes[managerType] = new List<ModuleDescriptor>();
			}
			list.Add(descriptor);
		}

		internal static List<ModuleConfiguration> GetModuleConfigurations(Type managerType)
		{
			// Matches the class name without its namespace, so managers with the same name share
			// entries.
			return configuration.FindAll(module => module.Manager == managerType.Name);
		}

		internal static Dictionary<string, string> GetBackendData(Type managerType, string moduleIdentifier)
		{
			ModuleConfiguration module = GetModuleConfigurations(managerType).Find(m => m.Identifier == moduleIdentifier);
			// Returns a copy, so callers can change it without touching configuration. An unknown
			// identifier gives an empty dictionary, and a repeated identifier gives the first
			// match.
			return module != null ? new Dictionary<string, string>(module.Data) : new Dictionary<string, string>();
		}

		/// <summary>
		/// Null when the type is not registered for the manager.
		/// </summary>
		internal static AbstractBackendConnector CreateConnector(Type managerType, string moduleType, string moduleIdentifier)
		{
			List<ModuleDescriptor> list;
			if (moduleTypes.TryGetValue(managerType, out list)) {
				// The first descriptor registered with that type name wins.
				ModuleDescriptor descriptor = list.Find(d => d.ModuleType == moduleType);
				if (descriptor != null) {
					return descriptor.Factory(moduleType, moduleIdentifier);
				}
			}
			return null;
		}
	}
}

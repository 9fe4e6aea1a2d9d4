using System.Collections.Generic;

namespace miberen
{
	/// <summary>
	/// One module of a manager: a backend identified by its module identifier, built for a module
	/// type; ModuleClass names the native class that serves it, if any.
	/// </summary>
	public abstract class AbstractBackendConnector
	{
		public AbstractBackendConnector(string moduleIdentifier, string moduleType, string moduleClass)
		{
			ModuleIdentifier = moduleIdentifier;
			ModuleClass = moduleClass;
		}

		public string ModuleIdentifier { get; private set; }
		public string ModuleClass { get; private set; }

		/// <summary>
		/// A backend with nothing to set up starts at once; one with nothing to release does
		/// nothing on Dispose.
		/// </summary>
		public virtual bool Init()
		{
			return true;
		}

		public virtual void Dispose()
		{
		}

		/// <summary>
		/// The backend data as the argument of the native init call: a snapshot of the string map.
		/// </summary>
		protected static object convertDictionary(Dictionary<string, string> dict)
		{
			return new Dictionary<string, string>(dict);
		}
	}
}

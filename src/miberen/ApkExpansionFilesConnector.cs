namespace miberen
{
	/// <summary>
	/// Abstract class for expansion file backends.
	/// </summary>
	public abstract class ApkExpansionFilesConnector : AbstractBackendConnector
	{
		/// <summary>
		/// The value travels in native messages and is cast back in ApkExpansionFiles.
		/// </summary>
		public enum CallbackMethods {
			CALLBACK_EXPANSION_FILE_LOADED = 0
		}

		public ApkExpansionFilesConnector(string moduleIdentifier, string moduleType, string moduleClass) : base(moduleIdentifier, moduleType, moduleClass)
		{
		}

		public abstract void LoadExpansionFiles();
	}
}

using miberen;

namespace galrerel
{
	/// <summary>
	/// Loads the expansion files the application's content may need.
	/// </summary>
	public class ApkExpansionFiles : AbstractManager<ApkExpansionFiles, ApkExpansionFilesConnector, ApkExpansionFiles.Delegate>, INativeMessageReceiver
	{
		public interface Delegate {
			void OnExpansionFileLoaded(string moduleIdentifier);
		}

		/// <summary>
		/// Does nothing before initialization or when no module matches the identifier.
		/// </summary>
		public void LoadExpansionFiles(string moduleIdentifier)
		{
			ApkExpansionFilesConnector module = Module(moduleIdentifier);
			if (module != null) {
				module.LoadExpansionFiles();
			}
		}

		public void OnNativeMessageReceived(int messageIdentifier, string moduleIdentifier, string[] messageArguments, byte[] binaryData)
		{
			if ((ApkExpansionFilesConnector.CallbackMethods) messageIdentifier == ApkExpansionFilesConnector.CallbackMethods.CALLBACK_EXPANSION_FILE_LOADED) {
				foreach (Delegate observer in GetDelegates(moduleIdentifier)) {
					observer.OnExpansionFileLoaded(moduleIdentifier);
				}
			}
		}

		protected override ApkExpansionFilesConnector CreateDummyConnector(string moduleIdentifier)
		{
			return new ApkExpansionFilesBackendDummy(moduleIdentifier);
		}
	}
}

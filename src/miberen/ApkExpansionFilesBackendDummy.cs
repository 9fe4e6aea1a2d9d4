using galrerel;

namespace miberen
{
	/// <summary>
	/// No expansion file is needed: loading reports done at once.
	/// </summary>
	public class ApkExpansionFilesBackendDummy : ApkExpansionFilesConnector
	{
		public ApkExpansionFilesBackendDummy(string moduleIdentifier) : base(moduleIdentifier, "dummy", string.Empty)
		{
		}

		public override void LoadExpansionFiles()
		{
			NativeMessageHandler.CreateMessage(ApkExpansionFiles.Instance, (int) CallbackMethods.CALLBACK_EXPANSION_FILE_LOADED, ModuleIdentifier);
		}
	}
}

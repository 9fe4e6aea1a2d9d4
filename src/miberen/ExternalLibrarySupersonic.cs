/*
 * Registers a plugin descriptor named ExternalLibrary-Supersonic, version 5.10.0, whose third
 * argument is an empty string.
 */
using galrerel;
using hgplugin;

namespace miberen
{
	[Plugin()]
	public class ExternalLibrarySupersonic
	{
		public static void RegisterPlugin()
		{
			PluginRegistry.RegisterPlugin(new PluginDescriptor("ExternalLibrary-Supersonic", "5.10.0", string.Empty));
		}
		
		
	}
}

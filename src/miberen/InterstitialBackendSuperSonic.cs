/*
 * Registers the supersonic interstitial backend with the plugin registry, passing CreateBackend as
 * the module factory and InterstitialManager as the type it is registered under, then records the
 * plugin descriptor.
 */
using galrerel;
using hgplugin;

namespace miberen
{
	[Plugin]
	public class InterstitialBackendSuperSonic
	{
		public static void RegisterPlugin()
		{
			PluginRegistry.RegisterModuleType(new ModuleDescriptor("supersonic", CreateBackend), typeof(InterstitialManager));
			PluginRegistry.RegisterPlugin(new PluginDescriptor("InterstitialdBackend-SuperSonic", "1.0.0", "T_INFO_DISCLAIMER_SUPERSONIC"));
		}

		public static InterstitialConnector CreateBackend(string moduleType, string moduleIdentifier)
		{
			// Each call builds a new Java-side connector, and the fixed string names the Java
			// class it is tied to.
			return new InterstitialConnectorJava(moduleIdentifier, moduleType, "com.hg.android.cocos2dx.galrerel.InterstitialBackendSuperSonic");
		}
		
	}
}

namespace galrerel
{
	/// <summary>
	/// Name, version and the text key of the disclaimer of a registered plugin.
	/// </summary>
	public class PluginDescriptor
	{
		public readonly string Name;
		public readonly string Version;
		public readonly string DisclaimerTextId;

		public PluginDescriptor(string name, string version, string disclaimerTextId)
		{
			Name = name;
			Version = version;
			DisclaimerTextId = disclaimerTextId;
		}
	}
}

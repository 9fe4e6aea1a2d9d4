namespace miberen
{
	/// <summary>
	/// A module type a manager can build its modules with, and the factory that builds them.
	/// </summary>
	public class ModuleDescriptor
	{
		public delegate AbstractBackendConnector factoryFunc(string moduleType, string moduleIdentifier);

		public readonly string ModuleType;
		public readonly factoryFunc Factory;

		public ModuleDescriptor(string moduleType, factoryFunc factory)
		{
			ModuleType = moduleType;
			Factory = factory;
		}
	}
}

using System;

namespace miberen
{
	/// <summary>
	/// Marks a class whose static RegisterPlugin() PluginRegistry.Startup calls.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class PluginAttribute : Attribute
	{
	}
}

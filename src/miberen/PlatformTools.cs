/*
 * Reports the version number of the assembly that holds this class.
 */
namespace miberen
{
	public class PlatformTools
	{
		public static string GetApplicationVersion()
		{
			return typeof(PlatformTools).Assembly.GetName().Version.ToString();
		}
	}
}

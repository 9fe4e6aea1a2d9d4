// Stand-in for the Unity engine (UnityEngine): AndroidJavaClass; plain, simulates nothing (no Java side: calls do nothing, results are default)
namespace UnityEngine
{
	public class AndroidJavaClass
	{
		public AndroidJavaClass(string className) { }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
	}
}

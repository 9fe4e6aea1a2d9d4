// Stand-in for the Unity engine (UnityEngine): Resources (registered prefabs and assets, else data files as TextAsset), TextAsset
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public string text { get { using (var r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return r.ReadToEnd(); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load<Object>(path); }
		public static T Load<T>(string path) where T : Object
		{
			Engine.assets.TryGetValue(path, out var asset);
			// A registered asset wins over a file, and a file read from disk comes back only as a
			// TextAsset, so Load<T> of any other type for an unregistered path gives null.
			return (asset ?? ReadFile(path)) as T;
		}

		// the registered assets below the folder
		public static Object[] LoadAll(string path) { return LoadAll<Object>(path); }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = path.TrimEnd('/') + "/";
			return Engine.assets.Where(a => a.Key.StartsWith(folder, StringComparison.OrdinalIgnoreCase)).Select(a => a.Value).OfType<T>().ToArray();
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		// <ResourcesFolder>/<path>.<any extension>
		static TextAsset ReadFile(string path)
		{
			string dir = Path.Combine(Engine.ResourcesFolder, Path.GetDirectoryName(path) ?? ""), name = Path.GetFileName(path);
			if (name.Length == 0 || !Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
				.OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
			return file == null ? null : new TextAsset(name, File.ReadAllBytes(file));
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): Resources (registered prefabs and assets, else data files as TextAsset), TextAsset
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public byte[] bytes { get { return data; } }
		public string text { get { using (var r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return r.ReadToEnd(); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Engine.assets.TryGetValue(path, out var asset);
			return Fit(asset ?? ReadFile(path), systemTypeInstance);
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string folder = path.TrimEnd('/') + "/";
			var found = Engine.assets.Where(a => a.Key.Equals(path, StringComparison.OrdinalIgnoreCase) || a.Key.StartsWith(folder, StringComparison.OrdinalIgnoreCase))
				.Select(a => a.Value).ToList();
			string dir = Path.Combine(Engine.ResourcesFolder, path);
			if (Directory.Exists(dir))
				foreach (var f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
					found.Add(new TextAsset(Path.GetFileNameWithoutExtension(f), File.ReadAllBytes(f)));
			return found.Select(o => Fit(o, systemTypeInstance)).Where(o => o != null).ToArray();
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }

		static Object Fit(Object o, Type type)
		{
			if (!o) return null;
			if (type.IsInstanceOfType(o)) return o;
			return o is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}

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

using System;
using miberen;
using UnityEngine;

namespace galrerel
{
	/// <summary>
	/// The platform the game runs on: the AbstractPlatform class named as Application.platform.
	/// A platform without such a class gets the defaults of AbstractPlatform and matches no
	/// platform mask.
	/// </summary>
	public class Platform
	{
		private class OtherPlatform : AbstractPlatform
		{
			public override bool MatchesPlatform(int platform)
			{
				return false;
			}
		}

		private static AbstractPlatform instance;

		public static AbstractPlatform Instance {
			get {
				if (instance == null) {
					Type type = Array.Find(typeof(AbstractPlatform).Assembly.GetTypes(), t => t.IsSubclassOf(typeof(AbstractPlatform)) && t.Name == Application.platform.ToString());
					instance = type != null ? (AbstractPlatform) Activator.CreateInstance(type) : new OtherPlatform();
				}
				return instance;
			}
		}
	}
}

// Stand-in for Unity Standard Assets' CrossPlatformInputManager: named virtual buttons pressed and released by on-screen controls.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly HashSet<string> pressed = new HashSet<string>();

		static CrossPlatformInputManager()
		{
			UnityEngine.Engine.Resetting += pressed.Clear;
		}

		public static bool GetButton(string name)
		{
			return pressed.Contains(name);
		}

		public static void SetButtonDown(string name)
		{
			pressed.Add(name);
		}

		public static void SetButtonUp(string name)
		{
			pressed.Remove(name);
		}
	}
}

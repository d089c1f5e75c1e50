// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton: the scene's component of that type, or a new one on a kept object.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T current;

		public static T instance
		{
			get
			{
				if (current == null)
				{
					current = FindObjectOfType(typeof(T)) as T;
					if (current == null)
					{
						GameObject go = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(go);
						current = go.AddComponent<T>();
					}
				}
				return current;
			}
		}

		public static T Instance
		{
			get { return instance; }
		}
	}
}

using UnityEngine;

/// <summary>
/// Scene singleton. Instance is looked up in the scene on first use, because most subclasses hide
/// Awake without calling this one; a destroyed instance (after a scene load) is looked up again.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}

	public virtual void Awake()
	{
		instance = this as T;
	}
}

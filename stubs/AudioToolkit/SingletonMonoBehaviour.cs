// Stand-in for Audio Toolkit's SingletonMonoBehaviour<T>: the first live instance of T is the instance.
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	static T instance;

	public static bool DoesInstanceExist()
	{
		return instance != null;
	}

	// Returns false when another live instance already holds the place.
	protected bool RegisterInstance()
	{
		if (instance != null && instance != this)
			return false;
		instance = (T)this;
		return true;
	}
}

// Stand-in for the iOS native plug-in's ISN_Singleton<T>: the same persistent singleton as the Android plug-in's
// SA_Singleton<T> (one component of T on its own GameObject, made on first use), reached as `instance`.
public abstract class ISN_Singleton<T> : SA_Singleton<T> where T : UnityEngine.MonoBehaviour
{
}

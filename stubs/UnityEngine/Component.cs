// Stand-in for Unity's Component and Behaviour: a part attached to a GameObject; Behaviour adds the enabled switch.

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject mGameObject;
        internal bool enabledState;

        // Engine components (Animation, ...) hear of being switched on and off through these.
        internal virtual void EngineEnable()
        {
        }

        internal virtual void EngineDisable()
        {
        }

        // Called on a fresh copy made by Instantiate after its fields were copied from source.
        internal virtual void EngineCloned(Component source)
        {
        }

        internal void Attach(GameObject go)
        {
            mGameObject = go;
        }

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject == null ? null : mGameObject.transform; }
        }

        public override string name
        {
            get { return mGameObject == null ? base.name : mGameObject.name; }
            set
            {
                if (mGameObject != null)
                    mGameObject.name = value;
                else
                    base.name = value;
            }
        }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                    return;
                mEnabled = value;
                Engine.RefreshComponent(this);
            }
        }

        internal bool EnabledFlag
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
    }
}

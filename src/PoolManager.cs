/*
 * Keeps a reusable pool of GameObjects cloned from a prefab. Each clone that CreateObject makes is
 * added to list with a PoolObject marker that records whether it is taken and what its prefab
 * scale was. GetObject hands out the first free clone or makes a new one. DeActive hides a clone,
 * moves it back under the pool and frees it. Awake pre-fills firstCount hidden clones.
 */
using UnityEngine;

using System.Collections.Generic;

public class PoolManager : MonoBehaviour
{
    public GameObject prefabs;
    public Transform parent;
    public int firstCount = 0;

    private List<GameObject> list = new List<GameObject>();
    /// <summary>
    /// When true, any free clone is reused. When false, a free clone is reused only if its name
    /// equals the current prefab's name, which CreateObject copies onto each clone.
    /// </summary>
    public bool isOnePrefab = true;

    public List<GameObject> prefabList = new List<GameObject>();

    public void Initialize()
    {
        for (int i = 0; i < firstCount; i++)
        {
            DeActive(this.CreateObject());
        }
    }

    private void Awake()
    {
        Initialize();
    }

    public List<GameObject> GetList()
    {
        return list;
    }

    public int GetCount(bool isActive = false)
    {
        if (isActive == false)
            return list.Count;

        int count = 0;
        for (int i = 0; i < list.Count; i++)
        {
            // Counts clones marked as taken. This includes clones handed out with isActive false,
            // because Active marks a clone taken even when it keeps it hidden.
            PoolObject poolObject = list[i].AddMissingComponent<PoolObject>();
            if (poolObject.isActive == true)
                count += 1;
        }

        return count;
    }

    public void SetPrefab(string name)
    {
        // A name not found in prefabList leaves the current prefab unchanged.
        GameObject go = prefabList.Find(GameObject => GameObject.name == name);
        if (go != null)
        {
            prefabs = go;
        }
    }

    public GameObject GetObject(bool isActive = true)
    {
        if(parent == null)
        {
            parent = this.gameObject.transform;
        }

        for (int i = 0; i < list.Count; i++)
        {
            PoolObject poolObject = list[i].AddMissingComponent<PoolObject>();
            if (poolObject != null)
            {
                if (poolObject.isActive == false)
                {
                    poolObject.transform.parent = parent;
                    if (isOnePrefab == true)
                    {
                        Active(poolObject.gameObject, isActive);
                        return poolObject.gameObject;
                    }
                    else
                    {
                        if (prefabs.name == poolObject.gameObject.name)
                        {
                            Active(poolObject.gameObject, isActive);
                            return poolObject.gameObject;
                        }
                    }
                }
            }
        }

        // No free match exists, so a new clone is made. If prefabs is null, CreateObject returns
        // null and so does this method, because Active ignores objects that are not in list.
        GameObject go = CreateObject();
        Active(go, isActive);

        return go;
    }

    private GameObject CreateObject()
    {
        if(parent == null)
        {
            parent = this.gameObject.transform;
        }

        if (prefabs == null)
            return null;

        GameObject go = (GameObject)Instantiate(prefabs);
        go.name = prefabs.name;
        PoolObject poolObject = go.AddMissingComponent<PoolObject>();
        // The prefab's local scale is saved before reparenting, because assigning transform.parent
        // keeps world scale and so changes localScale. Active restores this saved value each time
        // the clone is handed out.
        poolObject.scale = go.transform.localScale;

        if (parent != null)
        {
            go.transform.parent = parent;
            go.transform.localScale = poolObject.scale;
        }

        list.Add(go);
        return go;
    }

    public void Active(int i)
    {
        if (list[i] != null)
        {
            Active(list[i]);
        }
    }
    public void Active(GameObject go, bool isActive = true)
    {
        if (list.Contains(go) == true)
        {
            go.transform.parent = parent;
            PoolObject poolObject = go.AddMissingComponent<PoolObject>();
            go.transform.localScale = poolObject.scale;
            poolObject.isActive = true;
            go.SetActive(isActive);
        }
    }

    public void DeActive(int i)
    {
        if (list[i] != null)
        {
            DeActive(list[i]);
        }
    }

    public void DeActiveAll()
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                DeActive(i);
            }
        }
    }

    public void DeActive(GameObject go)
    {
        if (list.Contains(go) == true)
        {
            go.SetActive(false);
            // Freed clones go back under the pool's own transform, not under parent.
            go.transform.parent = this.gameObject.transform;
            PoolObject poolObject = go.GetComponent<PoolObject>();
            poolObject.isActive = false;
        }
    }
}

/*
 * Pools objects made from Resources prefabs, keyed by path. free holds each path's hidden objects
 * ready for reuse, and keys maps every object the pool created to its path. Get reuses the most
 * recently freed object or instantiates the prefab through LoadObjManager, and RecycleObj hides an
 * object and returns it to its list. An object the pool did not create is destroyed instead of
 * pooled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Pools the objects made from the prefabs at their Resources paths: a recycled object is hidden and
/// handed out again by the next request for its path.
/// </summary>
public class GameObjManager
{
    public static GameObjManager instance;

    readonly Dictionary<string, List<GameObject>> free = new Dictionary<string, List<GameObject>>();
    readonly Dictionary<GameObject, string> keys = new Dictionary<GameObject, string>();

    public static GameObjManager Instance
    {
        get
        {
            // The pool is created on first use of Instance; the public instance field can also be
            // set directly.
            if (instance == null)
            {
                instance = new GameObjManager();
            }
            return instance;
        }
    }

    GameObject Get(string path, Transform parent, bool worldPositionStays)
    {
        List<GameObject> list;
        if (!free.TryGetValue(path, out list))
        {
            free[path] = list = new List<GameObject>();
        }
        // Pooled objects destroyed elsewhere compare as false and are removed before reuse.
        list.RemoveAll(o => !o);
        GameObject obj;
        if (list.Count > 0)
        {
            // Reuse is last in, first out: the most recently recycled object comes back first.
            obj = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        else
        {
            obj = Object.Instantiate(LoadObjManager.Instance.GetLoadObj<GameObject>(path));
            keys[obj] = path;
        }
        obj.transform.SetParent(parent, worldPositionStays);
        return obj;
    }

    public GameObject GetGameObj(string path, Transform parent)
    {
        var obj = Get(path, parent, false);
        obj.SetActive(true);
        return obj;
    }

    public GameObject GetGameObj(string path, Vector3 position, Quaternion rotation)
    {
        return GetGameObj(path, position, rotation, null, true);
    }

    /// <summary>
    /// The object is put at position, then under parent as Transform.SetParent does it.
    /// </summary>
    public GameObject GetGameObj(string path, Vector3 position, Quaternion rotation, Transform parent, bool worldPositionStays)
    {
        // The object is fetched with no parent so position and rotation are set in world space
        // before it is reparented.
        var obj = Get(path, null, true);
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.transform.SetParent(parent, worldPositionStays);
        obj.SetActive(true);
        return obj;
    }

    public void RecycleObj(GameObject obj)
    {
        string key;
        if (!keys.TryGetValue(obj, out key))
        {
            Object.Destroy(obj);
            return;
        }
        obj.SetActive(false);
        // free[key] always exists, because Get created the list before creating the object; the
        // Contains check keeps an object recycled twice from being listed twice.
        if (!free[key].Contains(obj))
        {
            free[key].Add(obj);
        }
    }

    public void RecycleObjAllByKey(string key)
    {
        // The matches are copied with ToList before recycling, and objects that compare as false
        // are skipped; objects already free are hidden again but not listed twice.
        foreach (var obj in keys.Where(k => k.Value == key && k.Key).Select(k => k.Key).ToList())
        {
            RecycleObj(obj);
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads from Resources once a path and keeps what it loaded.
/// </summary>
public class LoadObjManager
{
    public static LoadObjManager instance;

    readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

    public static LoadObjManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LoadObjManager();
            }
            return instance;
        }
    }

    public T GetLoadObj<T>(string path) where T : Object
    {
        Object obj;
        if (!loaded.TryGetValue(path, out obj) || !obj)
        {
            loaded[path] = obj = Resources.Load<T>(path);
        }
        return obj as T;
    }
}

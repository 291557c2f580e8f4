/*
 * A keyed store of number, string, vector and child values that calls bound callbacks on changes.
 * Each Set replaces the value and notifies every callback bound at that moment, with ChangeDic
 * holding that single key. initBind and ChangeDic hold their notify-time values only while
 * callbacks run and are restored afterwards, so a Set made inside a callback leaves the outer
 * callback's view unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of number, string, vector and child values. Bind calls its callback at once with initBind
/// true, then after each change with ChangeDic holding the changed keys.
/// </summary>
public class DataBase
{
    public bool initBind;
    public Dictionary<string, object> ChangeDic = new Dictionary<string, object>();

    readonly Dictionary<string, object> values = new Dictionary<string, object>();
    readonly List<Action<DataBase>> binds = new List<Action<DataBase>>();

    T Get<T>(string key)
    {
        object value;
        // A missing key or a value of another type gives default; a key set as a string and read
        // with GetNumberValue gives 0.
        return values.TryGetValue(key, out value) && value is T ? (T)value : default(T);
    }

    void Set(string key, object value)
    {
        values[key] = value;
        // Every Set notifies, even when the value is unchanged; ToArray takes a snapshot, so
        // binding inside a callback does not change this loop.
        Notify(false, new Dictionary<string, object> { { key, value } }, binds.ToArray());
    }

    void Notify(bool init, Dictionary<string, object> changes, Action<DataBase>[] callbacks)
    {
        var lastInit = initBind;
        var lastChanges = ChangeDic;
        initBind = init;
        ChangeDic = changes;
        foreach (var callback in callbacks)
        {
            // A callback unbound by an earlier callback in the same notification is skipped.
            if (binds.Contains(callback))
            {
                callback(this);
            }
        }
        initBind = lastInit;
        ChangeDic = lastChanges;
    }

    public double GetNumberValue(string key)
    {
        return Get<double>(key);
    }

    public void SetNumberValue(string key, double value)
    {
        Set(key, value);
    }

    public string GetStringValue(string key)
    {
        return Get<string>(key);
    }

    public void SetStringValue(string key, string value)
    {
        Set(key, value);
    }

    public Vector3 GetVectorValue(string key)
    {
        return Get<Vector3>(key);
    }

    public void SetVectorValue(string key, Vector3 value)
    {
        Set(key, value);
    }

    public DataBase GetDataValue(string key)
    {
        return Get<DataBase>(key);
    }

    public void SetDataValue(string key, DataBase value)
    {
        Set(key, value);
    }

    public void Bind(Action<DataBase> callback)
    {
        binds.Add(callback);
        // Bind notifies only the new callback, with initBind true and an empty ChangeDic.
        Notify(true, new Dictionary<string, object>(), new[] { callback });
    }

    public void Unbind(Action<DataBase> callback)
    {
        // List.Remove removes one occurrence, so a callback bound twice stays bound once.
        binds.Remove(callback);
    }
}

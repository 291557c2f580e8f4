using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public enum SelectStatus
{
    YSE,
    NO
}

/// <summary>
/// Layers (prefabs UIPrefabs/NAME) pushed over the current screen; a screen change takes them away.
/// Hints show a text through LocalizationManager and close with their button.
/// </summary>
public class UIController
{
    public static UIController instance;

    readonly List<GameObject> layers = new List<GameObject>();
    readonly Dictionary<GameObject, string> hintKeys = new Dictionary<GameObject, string>();

    public static UIController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIController();
            }
            return instance;
        }
    }

    public GameObject Push(string name)
    {
        var layer = UnityEngine.Object.Instantiate(LoadObjManager.Instance.GetLoadObj<GameObject>("UIPrefabs/" + name));
        layer.name = name;
        layers.Add(layer);
        return layer;
    }

    public void Pop(string name)
    {
        Close(layers.LastOrDefault(l => l && l.name == name));
    }

    void Close(GameObject layer)
    {
        if (layer)
        {
            layers.Remove(layer);
            UnityEngine.Object.Destroy(layer);
        }
    }

    /// <summary>
    /// With only set, a hint whose key is already shown is not shown again.
    /// </summary>
    public void PushHint(string key, string text, string[] args = null, bool only = false)
    {
        if (only && hintKeys.Any(h => h.Key && h.Value == key))
        {
            return;
        }
        var hint = Push("Hint");
        hintKeys[hint] = key;
        SetText(hint, "HintText", text, args);
        Answer(hint, "HintOk", null);
    }

    /// <summary>
    /// The NO button is labelled noText and the YSE button yesText; either answers the callback.
    /// </summary>
    public void PushSelectHint(string key, Action<SelectStatus> callback, string text, string[] args, string noText, string yesText)
    {
        var hint = Push("SelectHint");
        SetText(hint, "SelectText", text, args);
        SetText(hint, "SelectNo/SelectNoText", noText, null);
        SetText(hint, "SelectYes/SelectYesText", yesText, null);
        Answer(hint, "SelectNo", () => callback(SelectStatus.NO));
        Answer(hint, "SelectYes", () => callback(SelectStatus.YSE));
    }

    void SetText(GameObject layer, string path, string text, string[] args)
    {
        layer.transform.Find(path).GetComponent<Text>().text = LocalizationManager.Instance.GetLocalizedValue(text, args);
    }

    void Answer(GameObject layer, string button, Action answer)
    {
        layer.transform.Find(button).GetComponent<Button>().onClick.AddListener(() =>
        {
            Close(layer);
            if (answer != null)
            {
                answer();
            }
        });
    }
}

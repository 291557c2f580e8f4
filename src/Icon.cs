using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shape icon of the round set-up: its image, its lock, and a button that answers the icon.
/// </summary>
public class Icon : MonoBehaviour
{
    public string key;
    public Image image;
    public GameObject lockObj;
    public Button button;

    public void Reset(string key, Action<Icon> callback)
    {
        this.key = key;
        name = key;
        image.sprite = LoadObjManager.Instance.GetLoadObj<Sprite>("Textures/Icon/" + key);
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => callback(this));
    }

    public string GetName()
    {
        return key;
    }

    public void setIconColor(Color color)
    {
        image.color = color;
    }

    public void ShowLock()
    {
        lockObj.SetActive(true);
    }

    public void HideLock()
    {
        lockObj.SetActive(false);
    }
}

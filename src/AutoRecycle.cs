using UnityEngine;

/// <summary>
/// A pooled object that goes back to the pool once its time has passed.
/// </summary>
public class AutoRecycle : MonoBehaviour
{
    public float time = 2;

    public void Init()
    {
        Invoke("Recycle", time);
    }

    void Recycle()
    {
        GameObjManager.Instance.RecycleObj(gameObject);
    }
}

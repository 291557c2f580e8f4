/*
 * Hides each listed button at start when the current checkpoint is still the level's first one,
 * which includes the case where both are null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReliveButtonShow : MonoBehaviour
{
    public List<GameObject> buttons = new List<GameObject>();
    void Start()
    {
        if (GameStatus.Instance.target == GameStatus.Instance.startTarget)
        {
            foreach (var item in buttons)
            {
                item.SetActive(false);
            }
        }
    }


}

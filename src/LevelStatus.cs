/*
 * Tracks one level marker on the map and tints its sprite to show whether the level is finished,
 * ready or locked. Start binds Change to levelData. Change reruns UpdateStatus on the first bind,
 * when this level's own key or ipaAllLevel changes, or when any key in needConditions changes.
 * UpdateStatus derives fnish and ready from those values and then recolours. IsReady combines the
 * two flags with notOpen.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class LevelStatus : MonoBehaviour
{
    public string levelName;
    public string num;
    /// <summary>
    /// These are levelData keys that must each read 1 before the level is ready. needCondition
    /// keeps the first key that does not.
    /// </summary>
    public List<string> needConditions;
    public string needCondition;

    public string webUrl;

    public bool fnish;
    public bool notOpen;
    public bool ready = true;

    public SpriteRenderer sprite;

    void Start()
    {
        sprite = transform.GetComponent<SpriteRenderer>();
        ready = true;
        fnish = false;
        DataManager.Instance.getData("levelData").Bind(Change);
    }

    private void Change(DataBase data)
    {
        if (data.initBind || data.ChangeDic.ContainsKey(num) || data.ChangeDic.ContainsKey("ipaAllLevel"))
        {
            UpdateStatus(data);
        }
        else
        {
            if (needConditions.Count > 0)
            {
                foreach (var item in needConditions)
                {
                    if (data.ChangeDic.ContainsKey(item))
                    {
                        UpdateStatus(data);
                        break;
                    }
                }
            }
        }

    }

    private void UpdateStatus(DataBase data)
    {
        // A value of 1 under this level's num or under ipaAllLevel counts as finished, and ready
        // then keeps its current value.
        if (data.GetNumberValue(num) == 1 || data.GetNumberValue("ipaAllLevel") == 1)
        {
            fnish = true;
        }
        else
        {
            // With an empty list, ready keeps its start value of true. With conditions A and B,
            // where A reads 1 and B reads 0, ready becomes false and needCondition becomes B.
            if (needConditions.Count > 0)
            {
                ready = true;
                foreach (var item in needConditions)
                {
                    if (data.GetNumberValue(item) != 1)
                    {
                        ready = false;
                        needCondition = item;
                        break;
                    }
                }
            }
        }

        if (ready)
        {
            var prefab = LoadObjManager.Instance.GetLoadObj<UnityEngine.Object>("LevelDatas/Level_" + num);
            if (prefab)
            {

            }
        }
        UpdateMaterialStatus();
        UpdateColorStatus();
    }

    private void UpdateColorStatus()
    {
        // Finished markers show white and ready ones grey, or dark yellow when notOpen. Locked
        // markers show black, unless the missing condition is ipaFullGame, which shows grey.
        if (fnish)
        {
            sprite.color = new Color(1, 1, 1);
        }
        else if (ready)
        {
            Color c;
            if (notOpen)
            {
                c = new Color(0.5f, 0.5f, 0);
            }
            else
            {
                c = new Color(0.5f, 0.5f, 0.5f);
            }
            sprite.color = c;
        }
        else
        {
            if (needCondition == "ipaFullGame")
            {
                sprite.color = new Color(0.5f, 0.5f, 0.5f);
            }
            else
            {
                sprite.color = new Color(0, 0, 0);
            }
        }
    }

    private void UpdateMaterialStatus()
    {

    }

    public bool IsReady()
    {
        if (!notOpen && (ready || fnish))
        {
            return true;
        }
        return false;
    }

    private void OnDestroy()
    {
        DataManager.Instance.getData("levelData").Unbind(Change);
    }
}

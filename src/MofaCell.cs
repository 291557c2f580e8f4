/*
 * Attacks a random plot every half second with the attack value of the zuanShi entry that matches
 * index, but only while that entry's level is at least 0.1. Start defers the bind through a
 * zero-delay Timer call. Change copies attackNum and level and shows obj only when level is
 * positive. Update accumulates frame time and calls Attack each time the total passes 0.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class MofaCell : MonoBehaviour
{

    public int index;
    string cellName;
    double attack;
    double level;
    public GameObject obj;
    public Transform target;
    float time;
    void Start()
    {
        cellName = "zuanShi" + index;
        Timer.Instance.DelayInvoke(0, () =>
        {
            GameStatus.Instance.gameStatusData.GetDataValue(cellName).Bind(Change);
        });

    }

    private void Change(DataBase data)
    {
        if (data.initBind || data.ChangeDic.ContainsKey("attackNum"))
        {
            attack = data.GetNumberValue("attackNum");
        }
        level = data.GetNumberValue("level");
        if (obj != null)
        {
            if (level > 0)
            {
                obj.SetActive(true);
            }
            else
            {
                obj.SetActive(false);
            }
        }
    }

    private void OnDestroy()
    {
        GameStatus.Instance.gameStatusData.GetDataValue(cellName).Unbind(Change);
    }

    /// <summary>
    /// Hits a plot under target with attack, as a tap does.
    /// </summary>
    public void Attack()
    {
        target.GetChild(Random.Range(0, target.childCount)).GetComponent<GameCell>().onClick(attack);
    }

    // Update is called once per frame
    void Update()
    {
        if (level < 0.1)
            return;
        time += Time.deltaTime;
        if (time > 0.5f)
        {
            Attack();
            // Subtracting 0.5 instead of resetting keeps the leftover time. A 0.6 second frame
            // fires once and carries 0.1 seconds toward the next attack.
            time -= 0.5f;
        }

    }
}

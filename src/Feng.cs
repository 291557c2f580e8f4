/*
 * Scrolls a set of transforms sideways while obj is active, but only once the matching "zuanShi"
 * upgrade card has a level above 0.1.
 */
using UnityEngine;

public class Feng : MonoBehaviour
{
    public int index = 0;
    string cellName;
    public Transform[] objs;
    public GameObject obj;
    double level;
    // Use this for initialization
    void Start()
    {
        cellName = "zuanShi" + index;
        // CardCell stores the DataBase under this key in its Init; the bind is passed through
        // Timer.DelayInvoke rather than made directly here.
        Timer.Instance.DelayInvoke(0, () =>
        {
            GameStatus.Instance.gameStatusData.GetDataValue(cellName).Bind(Change);
        });
    }

    private void Update()
    {
        if (obj.activeSelf)
        {
            // An unbought card has level 0, so nothing moves.
            if (level <= 0.1)
            {
                return;
            }

            int i = 1;
            foreach (var item in objs)
            {
                // Items past x = 5 wrap back to x = -4.8.
                if (item.position.x > 5)
                {
                    item.position = new Vector3(-4.8f, item.position.y, item.position.z);
                }
                // Each item moves faster than the one before: 0.15, 0.2, 0.25 … units per second.
                item.Translate((i * 0.05f + 0.1f) * Time.deltaTime, 0, 0);
                i++;
            }
        }
    }

    private void Change(DataBase data)
    {
        level = data.GetNumberValue("level");
    }

    private void OnDestroy()
    {
        GameStatus.Instance.gameStatusData.GetDataValue(cellName).Unbind(Change);
    }
}

using System.Collections.Generic;

/// <summary>
/// The game's named data sets.
/// </summary>
public class DataManager
{
    public static DataManager instance;

    readonly Dictionary<string, DataBase> datas = new Dictionary<string, DataBase>();

    public static DataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DataManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Creates the set, or gives the one already there.
    /// </summary>
    public DataBase addData(string name)
    {
        if (!datas.ContainsKey(name))
        {
            datas[name] = new DataBase();
        }
        return datas[name];
    }

    public DataBase getData(string name)
    {
        DataBase data;
        return datas.TryGetValue(name, out data) ? data : null;
    }
}

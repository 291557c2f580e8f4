/// <summary>
/// The game's texts are their own keys; args fill the {0}.. slots of a text.
/// </summary>
public class LocalizationManager
{
    public static LocalizationManager instance;

    public static LocalizationManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LocalizationManager();
            }
            return instance;
        }
    }

    public string GetLocalizedValue(string key, string[] args)
    {
        return args == null ? key : string.Format(key, args);
    }
}

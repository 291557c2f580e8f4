/// <summary>
/// One ad kind's unit id and how many loads have failed in a row.
/// </summary>
public class ADStatus
{
    public int loadNum;
    public string adId;
}

/// <summary>
/// Offers one shared instance, created with the type and reached through Instance, with add, read,
/// delete and sort entry points for mail items.
/// </summary>
public class PlayerMailManager
{

    public PlayerMailManager()
    {
    }

    private static PlayerMailManager _instance = new PlayerMailManager();
    public static PlayerMailManager Instance
    {
        get
        {
            return _instance;
        }
    }





    #region  公用接口


    public void Add(MailItemData item)
    {

    }

    public bool TryRead(long id, ref MailItemData item)
    {
        return true;
    }

    public bool Del(long id)
    {
        return false;
    }

    public void Sort()
    {

    }
    #endregion



}

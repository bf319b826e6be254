/// <summary>
/// Keeps the first-charge status byte on a lazily created shared instance: SetData stores it and
/// raises OnChange, IsEnable is true only for 1 and IsClosed only for 2, and ExecCallBack logs a
/// result and passes it to OnCallBack.
/// </summary>
public class RoleFirstCharge
{
    public delegate void UShortDelegate(byte status);
    public UShortDelegate OnChange;
    public UShortDelegate OnCallBack;

    private byte _status;

    private static RoleFirstCharge m_Instance;

    private RoleFirstCharge()
    {
        if (m_Instance != null)
        {
            return;
        }

        m_Instance = this;
    }

    public static RoleFirstCharge Instance()
    {
        if (m_Instance == null)
        {
            new RoleFirstCharge();
        }
        return m_Instance;
    }

    /// <summary>
    /// Goes back to 0 without raising OnChange, so IsEnable and IsClosed both read false.
    /// </summary>
    public void Clear()
    {
        _status = 0;
    }

    public void ExecCallBack(byte status)
    {
        Debuger.Log("status:" + status);
        if (OnCallBack != null)
        {
            OnCallBack(status);
        }
    }

    public byte Status
    {
        get
        {
            return _status;
        }
    }

    public bool IsEnable()
    {
        return _status == 1;
    }

    public bool IsClosed()
    {
        return _status == 2;
    }

    public void SetData(byte status)
    {
        _status = status;

        if (OnChange != null)
        {
            OnChange(status);
        }
    }
}

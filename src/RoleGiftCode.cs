/*
 * Relays gift-code results to subscribers on a lazily created shared instance. ExecErrorCall
 * passes a status code to OnError and ExecSuccessCall passes the reward item list to OnSuccess,
 * each doing nothing when no handler is set. Nothing is kept between calls.
 */
using System.Collections.Generic;





public class RoleGiftCode
{
    public delegate void UIntDelegate(uint status);
    public delegate void ObjectDelegate(List<DBRewardRuleItemData> data);
    public UIntDelegate OnError;
    public ObjectDelegate OnSuccess;

    private static RoleGiftCode m_Instance;

    private RoleGiftCode()
    {
        if (m_Instance != null)
        {
            return;
        }

        m_Instance = this;
    }

    public static RoleGiftCode Instance()
    {
        if (m_Instance == null)
        {
            new RoleGiftCode();
        }
        return m_Instance;
    }

    public void ExecErrorCall(uint data)
    {
        if (OnError != null)
        {
            OnError(data);
        }
    }

    public void ExecSuccessCall(List<DBRewardRuleItemData> data)
    {
        if (OnSuccess != null)
        {
            OnSuccess(data);
        }
    }
}

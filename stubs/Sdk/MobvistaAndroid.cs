// Stand-in for the Android sign-in, ads and billing SDK wrapper that the game adds as the
// "MobAndroidMgr" component (GameApp.InitMObAndroid). It is not the SDK: nothing native is called.
// Login stands for the SDK's sign-in UI: the game's own account panel of the login window (userNameInput,
// passwordInput, goSubmitButton) is shown in its place and the session counts as signed in; before the
// login window is open (GameApp's call at the start) there is nothing to show it in. A purchase is never paid
// (nothing is credited); only a test may mark it paid with SetPaidForTest.
using UnityEngine;

public class MobvistaAndroid : MonoBehaviour
{
    private bool mIsLogin = false;
    private bool mIsPaid = false;
    private string mLastRecharge = string.Empty;

    public bool IsLogin
    {
        get { return mIsLogin; }
    }

    /// <summary>
    /// Whether the last purchase was paid. Stays false unless a test calls SetPaidForTest.
    /// </summary>
    public bool IsPaid
    {
        get { return mIsPaid; }
    }

    /// <summary>
    /// The order string of the last Recharge call: server ID|server name|user ID|role ID|role name|item index.
    /// </summary>
    public string LastRecharge
    {
        get { return mLastRecharge; }
    }

    public void Init()
    {
        mIsLogin = false;
    }

    public void Login()
    {
        if (LoginWnd.Instance == null || !LoginWnd.Instance.IsOpen())
            return;
        mIsLogin = true;
        LoginWnd.Instance.GotoWnd(LoginWnd.ELoginWnds.ELW_ACCOUNT_LOGIN);
        Debug.Log("MobvistaAndroid stand-in: Login");
    }

    public void Logout()
    {
        mIsLogin = false;
        Debug.Log("MobvistaAndroid stand-in: Logout");
    }

    /// <summary>
    /// Takes the order and answers unpaid: nothing is credited.
    /// </summary>
    public void Recharge(string info)
    {
        mLastRecharge = info;
        mIsPaid = false;
        Debug.Log("MobvistaAndroid stand-in: Recharge " + info + " unpaid");
    }

    public void RoleReport(string info)
    {
        Debug.Log("MobvistaAndroid stand-in: RoleReport " + info);
    }

    /// <summary>
    /// For tests only: marks the last purchase paid.
    /// </summary>
    public void SetPaidForTest()
    {
        mIsPaid = true;
    }
}

public enum MailBelongType : int
{
    /// <summary>
    /// ALL = 0 is also the enum's default value.
    /// </summary>
    ALL = 0,
    System = 1,
    Personal = 2,
}

public enum MailType : int
{
    /// <summary>
    /// Both the explicit values and the default are System = 0.
    /// </summary>
    System = 0,            //系统邮件
    PassMap = 1,            //取经邮件(杀过路怪)
};

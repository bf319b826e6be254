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

    /// <summary>
    /// The groups PlayerMail sorts by, in the wire codes of eMailType (tagMsg.cs): 0 is read as
    /// system mail, personal mail runs from NORMAL below SYSTEM (MAIL_TYPE_GM, 100), COMPETITION is
    /// MAIL_TYPE_PVPRank (its text takes the PVP reward of a rank) and MARK MAIL_TYPE_FeatRank.
    /// eMailType has no guild challenge code; GuildChallenge takes 9, the next free code.
    /// </summary>
    Unknown = 0,
    NORMAL = 1,
    COMPETITION = 5,
    MARK = 6,
    GuildChallenge = 9,
    SYSTEM = 100,
};

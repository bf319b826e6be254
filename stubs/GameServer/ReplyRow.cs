// Plain stand-in for the game's servers: one <Reply> or <Push> row of profile.xml, its names
// resolved through reflection on the game assembly when the data file is read.
using System;
using System.Collections.Generic;

public class ReplyRow
{
    /// <summary>Push name (a Push row), or the MSG_CMD_DEFINE member name (a Reply row).</summary>
    public string Name;
    public ushort RequestId;
    /// <summary>Game struct the request is read into (optional).</summary>
    public Type RequestStruct;
    /// <summary>Condition: account.exists, account.password, account.hasCharacter, "!" negates.</summary>
    public string When;
    /// <summary>Change to the account: account.register or account.createCharacter.</summary>
    public string Do;
    /// <summary>Reply id ("Protocol.X", "PROTOCAL_LOGIN.X" ...); null when the row answers nothing.</summary>
    public string IdName;
    public ushort Id;
    public Type ReplyStruct;
    public string Errno = "0";
    /// <summary>Fields of the reply struct, set by name: field name, value expression.</summary>
    public List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
    /// <summary>Profile lists or records sent after the struct, in order.</summary>
    public List<string> Tails = new List<string>();
    /// <summary>Names of the Push rows sent after this row's reply.</summary>
    public string[] Then = new string[0];
}

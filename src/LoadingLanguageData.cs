/// <summary>
/// 大文本数据结构
/// </summary>
public class LoadingLanguageData
{
    /// <summary>
    /// Text entry keyed by ID.
    /// </summary>
    public string ID = string.Empty;
    public string TextValue = string.Empty;
}

/// <summary>
/// One file of a version list: its bundle name, MD5 and size in bytes.
/// </summary>
public class VersionManagerData
{
    public string FileName = string.Empty;
    public string MD5 = string.Empty;
    public long Byte = 0;
}

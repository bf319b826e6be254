/// <summary>
/// Delegate types shared by windows, components and the role data that notify them.
/// </summary>
public class UIDelegate
{
    public delegate void VoidDelegate();
    public delegate void BoolDelegate(bool b);
    public delegate void ByteDelegate(byte value);
    public delegate void Uint16Delegate(ushort value);
    public delegate void UintDelegate(uint value);
}

/*
 * Item box use request naming the box by its uint ID.
 */
using System.Runtime.InteropServices;

//!使用道具请求ReqUseItemBox
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReqUseItemBox
{
    public TMsgNote msgNote;
    public uint m_boxID;
};

// Part of the engine stand-in (plain Unity 4.x UnityEngine): the kind of device.
namespace UnityEngine
{
    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }
}

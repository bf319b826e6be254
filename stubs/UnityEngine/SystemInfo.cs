// Part of the engine stand-in (plain Unity 4.x UnityEngine): stable plain values for the host device.
namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "00000000000000000000000000000000"; } }
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return "player"; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return "Linux"; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int processorCount { get { return 4; } }
    }
}

// Stand-in for Plugin.DeviceOrientation: locking the orientation prints what the phone would do.
using Plugin.DeviceOrientation.Abstractions;

namespace Plugin.DeviceOrientation.Abstractions
{
    public enum DeviceOrientations { Undefined, Landscape, Portrait, PortraitFlipped }

    public interface IDeviceOrientation
    {
        void LockOrientation(DeviceOrientations orientation);
    }
}

namespace Plugin.DeviceOrientation
{
    public static class CrossDeviceOrientation
    {
        public static IDeviceOrientation Current { get; } = new DeviceOrientationImplementation();
    }

    public class DeviceOrientationImplementation : IDeviceOrientation
    {
        public void LockOrientation(DeviceOrientations orientation) => Console.WriteLine($"[phone] lock the screen orientation to {orientation}");
    }
}

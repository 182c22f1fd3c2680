// Stand-in for the Nice Vibrations plug-in (not its code), which plays haptics on a device:
// there is no device to vibrate here, so a haptic is only logged.
namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        Selection,
        HeavyImpact,
        Failure
    }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
            UnityEngine.Debug.Log("Haptic: " + type);
        }
    }
}

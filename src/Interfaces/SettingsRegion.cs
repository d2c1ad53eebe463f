/*
 * Settings regions for IHasRegions: all settings, or only audio or video devices.
 */
namespace Interfaces
{
    public enum SettingsRegion
    {
        All,
        AudioDevices,
        VideoDevices,
    }
}

/*
 * Returns a separate IDeviceList for recording, playback, video and hook devices.
 */
namespace Interfaces
{
    public interface IDeviceDetectionService
    {
        IDeviceList GetRecordingDevicesList();
        IDeviceList GetPlaybackDevicesList();
        IDeviceList GetVideoDevicesList();
        IDeviceList GetHookDevicesList();
    }
}

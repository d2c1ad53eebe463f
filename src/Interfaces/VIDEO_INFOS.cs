using System;

namespace Interfaces
{
    /// <summary>
    /// VIDEO_INFOS
    /// </summary>
    public struct VIDEO_INFOS
    {
        /// <summary>
        /// VIDEO_INFOS
        /// </summary>
        public string VideoResolution;
        /// <summary>
        /// VIDEO_INFOS
        /// </summary>
        public string VideoCamDevice;
        /// <summary>
        /// VIDEO_INFOS
        /// </summary>
        public Int32 VideoDownBandwidth;
        /// <summary>
        /// VIDEO_INFOS
        /// </summary>
        public Int32 VideoUpBandwidth;

        /// <summary>
        /// VIDEO_INFOS
        /// </summary>
        public VIDEO_INFOS(string videoResolution, string videoCamDevice, Int32 videoDownloadBandwidth, Int32 videoUploadBandwidth)
        {
            // A default instance has null strings and zero bandwidths; nothing here checks the
            // ranges or units.
            VideoResolution = videoResolution;
            VideoCamDevice = videoCamDevice;
            // The download and upload parameters map one to one onto the Down and Up fields.
            VideoDownBandwidth = videoDownloadBandwidth;
            VideoUpBandwidth = videoUploadBandwidth;
        }
    }
}

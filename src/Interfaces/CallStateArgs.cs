/*
 * Event data describing one call's state change: the current and previous call ids, the remote
 * number and name, the state, the failure reason, the direction and whether it is video. Every
 * value is set only through the constructor, because each setter is private.
 */
using System;
using IsPhone.Phone;
using Interfaces;

namespace Interfaces
{
    /// <summary>
    /// CallStateArgs
    /// </summary>
    public class CallStateArgs : EventArgs
    {
        #region Properties

        public String CallId { get; private set; }
        public String CallId_Old { get; private set; }
        public String RemoteNumber { get; private set; }
        public String RemoteName { get; private set; }
        public CallSession.CallState State { get; private set; }
        public Call_FailureReason CallFailureReason { get; private set; }
        public DIRECTION Direction { get; private set; }
        public Boolean IsVideo { get; private set; }
        public Boolean Fake { get; private set; }
        public Boolean HasChildren { get; private set; }
        public String OurNumber { get; private set; }
        #endregion
        
        #region Constructor
        /// <summary>
        /// The last three parameters are optional, so callers that omit them get Fake and
        /// HasChildren false and OurNumber null. The capitalized parameters shadow the properties
        /// of the same name, which is why the this. prefixes are needed.
        /// </summary>
        public CallStateArgs(String CallId, String CallId_Old, String RemoteNumber, String RemoteName, CallSession.CallState state, Call_FailureReason callFailureReason, DIRECTION direction, Boolean isVideo, Boolean fake = false, Boolean hasChildren = false, string ourNumber = null)
        {
            this.CallId = CallId;
            this.CallId_Old = CallId_Old;
            this.RemoteNumber = RemoteNumber;
            this.RemoteName = RemoteName;
            this.State = state;
            this.CallFailureReason = callFailureReason;            
            this.Direction = direction;
            this.IsVideo = isVideo;
            this.Fake = fake;
            this.HasChildren = hasChildren;
            this.OurNumber = ourNumber;
        }
        #endregion
    }
}

/*
 * Tracks one outgoing request by its id and XML payload, together with its state, response text,
 * response XML and error message, and records when it was created so its age can be measured.
 */
using System;

namespace Interfaces
{
    /// <summary>
    /// CoreRequest
    /// </summary>
    public class CoreRequest
    {
        /// <summary>
        /// REQUEST_STATE
        /// </summary>
        public enum REQUEST_STATE
        {
            Sent,
            Received,
            Error,
            Timeout
        };

        /// <summary>
        /// CoreRequest
        /// </summary>
        public CoreRequest(Int32 requestId, string xmlSend, Boolean logEvent = true)
        {
            // AgeSeconds measures from this moment. A request built with the parameterless
            // constructor keeps DateTime.MinValue here, so its age is enormous until TimeStamp is
            // set.
            TimeStamp = DateTime.Now;
            RequestId = requestId;
            RequestXml = xmlSend;
            ResponseInfo = string.Empty;
            RequestState = REQUEST_STATE.Sent;
            LogEvent = logEvent;
        }

        public double AgeSeconds()
        {
            return (DateTime.Now - TimeStamp).TotalSeconds;
        }

        /// <summary>
        /// Leaves RequestState at Sent, because Sent is the enum's first member and therefore its
        /// default.
        /// </summary>
        public CoreRequest()
        {

        }

        public Int32 RequestId { get; set; }
        public String RequestXml { get; set; }
        public REQUEST_STATE RequestState { get; set; }
        public String ResponseInfo { get; set; }
        public String ResponseXml { get; set; }
        public DateTime TimeStamp { get; set; }
        public String ErrorMessage { get; set; }
        public Boolean LogEvent { get; set; }
    }
}

/*
 * Snapshot of phone feature states: the voice messaging summary count, simultaneous ring, DND,
 * remote office and call forwarding. Each feature has its active flag and, where relevant, a phone
 * number or a ring-splash flag.
 */
using System;

namespace Interfaces
{
    public class StateIndicator
    {
        public StateIndicator()
        {
            // Starts with every feature off and the count at zero. The numbers are empty strings
            // rather than null.
            VoiceMessagingSummaryCount = 0;
            SimultanRingIsActive = false;
            DNDIsActive = false;
            DNDIsRingSplash = false;
            RemoteOfficeIsActive = false;
            RemoteOfficePhoneNumber = string.Empty;
            CallForwardingIsActive = false;
            CallForwardingPhoneNumber = string.Empty;
            CallForwardingIsRingSplash = false;
        }

        public Int32 VoiceMessagingSummaryCount { get; set; }
        public Boolean SimultanRingIsActive { get; set; }

        public Boolean DNDIsActive { get; set; }
        public Boolean DNDIsRingSplash { get; set; }

        public Boolean RemoteOfficeIsActive { get; set; }
        public string RemoteOfficePhoneNumber { get; set; }

        public Boolean CallForwardingIsActive { get; set; }
        public String CallForwardingPhoneNumber { get; set; }
        public Boolean CallForwardingIsRingSplash { get; set; }
    }
}

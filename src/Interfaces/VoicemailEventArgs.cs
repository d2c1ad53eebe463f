/*
 * Event data with a message count and a new-message count, each nullable so that an absent value
 * differs from zero.
 */
using System;

namespace Interfaces
{
    public class VoicemailEventArgs : EventArgs
    {
        public int? MessageCount { get; set; }
        public int? NewMessageCount { get; set; }

        public VoicemailEventArgs(int? messageCount, int? newMessageCount)
        {
            MessageCount = messageCount;
            NewMessageCount = newMessageCount;
        }
    }
}

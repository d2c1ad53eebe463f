/*
 * Event data reporting that a teammate's incoming call, identified by call id, teammate number and
 * caller number, was added or removed.
 */
using System;
using IsPhone;

namespace Interfaces
{
    /// <summary>
    /// TeammateIncomingCall
    /// </summary>
    public class TeammateIncomingCall
    {
        public String CallId { get; set; }

        public String TeammateNumber { get; set; }

        public String CallerNumber { get; set; }
    }

    /// <summary>
    /// TeammateCalledArgs
    /// </summary>
    public class TeammateCalledArgs : EventArgs
    {
        /// <summary>
        /// Added is the enum's default, so args created without setting Type report Added.
        /// </summary>
        public enum Types
        {
            Added,
            Removed
        }

        public Types Type { get; set; }
        public TeammateIncomingCall TeammateIncomingCall { get; set; }
    }
}

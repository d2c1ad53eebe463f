/*
 * Event data carrying one teammate's state: the extension, the list of parties being talked to and
 * the list of incoming calls.
 */
using System;
using System.Collections.Generic;

namespace Interfaces
{
    /// <summary>
    /// TeammateState
    /// </summary>
    public class TeammateState
    {
        public String Extension { get; set; }
        public List<String> TalkingTo { get; set; }
        /// <summary>
        /// With a private setter, the list cannot be replaced from outside but can be filled or
        /// cleared in place. Both lists start empty.
        /// </summary>
        public System.Collections.Generic.List<TeammateIncomingCall> IncomingCalls { get; private set; }

        public TeammateState()
        {
            IncomingCalls = new System.Collections.Generic.List<TeammateIncomingCall>();
            TalkingTo = new List<string>();
        }
    }

    /// <summary>
    /// TeammateUpdatedArgs
    /// </summary>
    public class TeammateUpdatedArgs : EventArgs
    {
        /// <summary>
        /// TeammateState
        /// </summary>
        public TeammateState TeammateState { get; set; }

        public TeammateUpdatedArgs()
        {
            // A fresh state object is created, so handlers can read TeammateState without a null
            // check unless someone assigns null to it.
            this.TeammateState = new TeammateState();
        }
    }
}

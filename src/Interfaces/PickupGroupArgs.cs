/*
 * Event data for a pickup-group notification: a status flag plus the caller's and the called
 * party's names and numbers, fixed at construction because every setter is private.
 */
using System;

namespace Interfaces
{
    /// <summary>
    /// PickupGroupArgs
    /// </summary>
    public class PickupGroupArgs : EventArgs
    {
        public Boolean Status { get; private set; }
        public String CallerName { get; private set; }
        public String CallerNumber { get; private set; }
        public String CalledName { get; private set; }
        public String CalledNumber { get; private set; }

        /// <summary>
        /// PickupGroupArgs
        /// </summary>
        public PickupGroupArgs(Boolean status, String callerName, String callerNumber, String calledName, String calledNumber)
        {
            // Values are stored exactly as given, with no null or empty checks, so consumers must
            // handle missing names or numbers.
            Status = status;
            CallerName = callerName;
            CallerNumber = callerNumber;
            CalledName = calledName;
            CalledNumber = calledNumber;
        }
    }
}

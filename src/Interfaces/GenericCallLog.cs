/*
 * A call log held as a list of entries, each with an id, a type string, a name, a phone number and
 * a time.
 */
using System;
using System.Collections.Generic;

namespace Interfaces
{
    /// <summary>
    /// GenericCallLog
    /// </summary>
    public class GenericCallLog
    {
        /// <summary>
        /// GenericCallLog
        /// </summary>
        public GenericCallLog()
        {
            // Entries starts as an empty list so items can be added at once, but the public setter
            // can still replace it, including with null.
            Entries = new List<GenericCallLogEntry>();
        }
        public List<GenericCallLogEntry> Entries { get; set; }
    }

    /// <summary>
    /// GenericCallLogEntry
    /// </summary>
    public class GenericCallLogEntry
    {
        /// <summary>
        /// GenericCallLogEntry
        /// </summary>
        public GenericCallLogEntry()
        {

        }

        /// <summary>
        /// GenericCallLogEntry
        /// </summary>
        public GenericCallLogEntry(string callLogId, string type, string name, string phoneNumber, DateTime time)
        {
            CallLogId = callLogId;
            Type = type;
            Name = name;
            PhoneNumber = phoneNumber;
            Time = time;
        }

        /// <summary>
        /// Entries built with the parameterless constructor start with null strings and with Time
        /// at DateTime.MinValue.
        /// </summary>
        public string CallLogId { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public DateTime Time { get; set; }
    }
}

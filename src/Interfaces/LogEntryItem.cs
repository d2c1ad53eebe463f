/*
 * One call-history record: the remote id and name, the start time and an optional end time, the
 * direction, the state, an answered value and ids.
 */
using System;

namespace Interfaces
{
    /// <summary>
    /// LogEntryItem
    /// </summary>
    public class LogEntryItem
    {
        /// <summary>
        /// LogEntryItem
        /// </summary>
        public LogEntryItem()
        { 
        }

        #region Properties
        /// <summary>
        /// UUID, EndTime, Direction and State are nullable, so an absent value stays distinct from
        /// zero or an empty GUID. Answered is not nullable.
        /// </summary>
        public Guid? UUID { get; set; }
        public String EntryType { get; set; }
        public String RemoteID { get; set; }
        public String RemoteName { get; set; }
        public DateTime StartTimeStamp { get; set; }
        public DateTime? EndTime { get; set; }
        public Int16? Direction { get; set; }
        public Int16? State { get; set; }
        public Int16 Answered { get; set; }
        public Int64 ID { get; set; }
        #endregion
    }
}

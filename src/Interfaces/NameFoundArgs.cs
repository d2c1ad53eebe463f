/*
 * Event data tying a name to a number and a call id, all freely settable.
 */
using System;

namespace Interfaces
{
    /// <summary>
    /// NameFoundArgs
    /// </summary>
    public class NameFoundArgs : EventArgs
    {
        public String CallId { get; set; }
        public String Number { get; set; }
        public String Name { get; set; }
    }
}

/*
 * Event data carrying one phone number, which is fixed at construction because Number has a
 * private setter.
 */
using System;

namespace Interfaces
{
    /// <summary>
    /// CallNewFromHistoryArgs
    /// </summary>
    public class CallNewFromHistoryArgs: EventArgs
    {
        public String Number { get; private set; }

        public CallNewFromHistoryArgs(String number)
        {
            Number = number;
        }
    }
}

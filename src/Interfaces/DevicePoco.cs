/*
 * Plain data holder for a device: a numeric ID, a type, a name and a display name, all freely
 * settable.
 */
using System;

namespace Interfaces
{
    /// <summary>
    /// DevicePoco
    /// </summary>
    public class DevicePoco
    {
        /// <summary>
        /// DevicePoco
        /// </summary>
        public DevicePoco()
        { 
        }

        public int ID { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
    }
}

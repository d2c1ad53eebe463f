using System;
using System.Management;
using Welsarex.Crypter;

namespace Welsarex.Global
{
    /// <summary>
    /// Yields a machine identifier from the first disk serial number WMI reports, or fixed fallback
    /// text when none can be read.
    /// </summary>
    public static class Maschine
	{
        #region *** Properties ***
        /// <summary>
        /// Filled by the static constructor; the public setter lets callers replace it afterwards.
        /// </summary>
        public static String ID { get; set; }
        #endregion

        #region *** Initilization ***
        /// <summary>
        /// Runs once, before Maschine is first used, so the disk is queried only once per process.
        /// A failed query, as where WMI is denied or missing, leads to the fallback ID.
        /// </summary>
        static Maschine()
        {
            try
            {
                ID = GetIDOverWindows();
            }
            catch
            {
            }
            // Covers both a thrown WMI query and an empty string from GetIDOverWindows.
            if (string.IsNullOrEmpty(ID))
            {
                ID = @"NO HARWARE ID";
            }
        }
        #endregion

        #region *** Methods ***
        private static String GetIDOverWindows()
        {
            var diskSerial = GetDiskSerial();
            // An empty serial returns empty, so the constructor uses the fallback ID.
            if (diskSerial.Length == 0)
            {
                return String.Empty;
            }
            var Hash = MD5Crypter.ComputeHash(diskSerial);
            if (Hash.Length < 24)
            {
                return String.Empty;
            }
            var hashsub = Hash.Substring(1, 24);
            // Takes hash characters 2 through 17 as four groups of four joined by dashes, giving a
            // 19-character ID such as ABCD-EFGH-IJKL-MNOP.
            return hashsub.Substring(1, 4) + "-" + hashsub.Substring(5, 4) + "-" + hashsub.Substring(9, 4)+"-"+hashsub.Substring(13,4);
        }
        private static String GetDiskSerial()
        {
            var ret = string.Empty;
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia"))
            using (ManagementObjectCollection disks = searcher.Get())
            {
                foreach (ManagementObject mo in disks)
                {
                    // The first object with a non-null SerialNumber wins; a serial of only
                    // whitespace trims to empty and still leads to the fallback ID.
                    var serialN = mo["SerialNumber"];
                    mo.Dispose();
                    if (serialN != null)
                    {
                        ret = serialN.ToString().Trim();
                        break;
                    }
                }
            }
            return ret;
        }
        #endregion
    }
}

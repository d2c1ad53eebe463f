/*
 * Process-wide static values read and written by any code: the platform type, the default PBX,
 * plug-in sources, the SIP user agent, company and product names, a remaining-days counter, the
 * provisioning cache flags, the SIP login service and a subscription flag. Every value lives for
 * the life of the process.
 */
using IsPhone.Phone;
using System;

namespace Interfaces
{
    public static class Properties
    {
        #region Private Attributes

        /// <summary>
        /// This user agent string applies until it is overwritten through SipUserAgent.
        /// </summary>
        private static String sipUserAgent = "is-phone";
        /// <summary>
        /// Starts at -1 until it is set, which keeps it apart from a real count of zero.
        /// </summary>
        private static Int32 remainingDays = -1;
        private static Boolean hasProvisioningCache = false;
        private static Boolean ignoreProvisioningCache = false;
        private static ISipLoginService _sipLoginService = null;
        private static bool _IsSubscriptionEnabled = false;

        #endregion

        public static PlatformType PlatformType { get; set; }
        public static String DefaultPBX { get; set; }
        public static Boolean IsRingerUSA { get; set; }
        public static Boolean RegisterFailoverProtocolChange { get; set; }
        public static String ApplicationDataFolder { get; set; }

        public static PlugIns VoicemailSource { get; set; }

        public static PlugIns [] AvailablePlugIns { get; set; }

        public static PlugIns CallLogSource { get; set; }

        public static String SipUserAgent
        {
            get { return sipUserAgent; }
            set { sipUserAgent = value; }
        }

        /// <summary>
        /// CompanyName feeds the key of Crypter.Engine's one-argument Encrypt and Decrypt, so it
        /// must hold the same value when a value is encrypted and when it is later decrypted.
        /// </summary>
        public static String CompanyName { get; set; }
        public static String ProductName { get; set; }
        public static Int32 RemainingDays
        {
            get { return remainingDays; }
            set { remainingDays = value; }
        }
        public static Boolean HasProvisioningCache
        {
            get { return hasProvisioningCache; }
            set { hasProvisioningCache = value; }
        }
        public static Boolean IgnoreProvisioningCache
        {
            get { return ignoreProvisioningCache; }
            set { ignoreProvisioningCache = value; }
        }
        public static ISipLoginService SipLoginService
        {
            get { return _sipLoginService; }
            set { _sipLoginService = value; }
        }

        public static bool IsSubscriptionEnabled
        {
            set { _IsSubscriptionEnabled = value; }
            get { return _IsSubscriptionEnabled; }
        }
    }

    public static class FeatureFlags
    {
        /// <summary>
        /// A readonly flag that is set here to true and cannot change at run time.
        /// </summary>
        public static readonly Boolean AvayaAuraVoiceMail = true;

    }
}

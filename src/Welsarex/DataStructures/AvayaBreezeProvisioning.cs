/*
 * Holds a client settings snapshot as a data contract: top-level UI flags, a CTI section, a SIP
 * section and dial-plan rule arrays. Nearly every value property has a bool IsReadOnly partner.
 * Utils.CopyPropertyFromProvisioning and CopyPropertyToProvisioning find both members by name
 * through reflection, so a value copies on the first run or when its flag is set, and a later run
 * keeps a local read-write value. No DataMember sets a Name, so property names are both the
 * serialized names and the names those helpers look up.
 */
namespace Welsarex.DataStructures {

    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract]
    public class AvayaBreezeProvisioning {
        /// <summary>
        /// CTI settings, where each flag is named IsReadOnly plus the value's name. That is the
        /// name Utils.GetReadOnlyName builds, so renaming either member breaks the reflection
        /// lookup.
        /// </summary>
        [DataContract]
        public class CTI {
            /// <summary>
            /// Nothing here initializes this array, so it is null unless the serialized data or a
            /// caller sets it.
            /// </summary>
            [DataMember]
            public DialPlanRule[] Rules { get; set; }
            [DataMember]
            public bool IsReadOnlyRules { get; set; }
            [DataMember]
            public string Extension { get; set; }
            [DataMember]
            public bool IsReadOnlyExtension { get; set; }
            [DataMember]
            public string Host { get; set; }
            [DataMember]
            public bool IsReadOnlyHost { get; set; }
            /// <summary>
            /// Port and LocalPort are text, unlike the int ports in SIP. The copy helpers write a
            /// value unconverted unless the destination is an enum, so the matching property on the
            /// other side must also be a string.
            /// </summary>
            [DataMember]
            public string Port { get; set; }
            [DataMember]
            public bool IsReadOnlyPort { get; set; }
            [DataMember]
            public bool UseHttps { get; set; }
            [DataMember]
            public bool IsReadOnlyUseHttps { get; set; }
            [DataMember]
            public string LocalPort { get; set; }
            [DataMember]
            public bool IsReadOnlyLocalPort { get; set; }
            [DataMember]
            public string Teammates { get; set; }
            [DataMember]
            public bool IsReadOnlyTeammates { get; set; }
            [DataMember]
            public string InternalNumberRegex { get; set; }
            [DataMember]
            public bool IsReadOnlyInternalNumberRegex { get; set; }
            [DataMember]
            public bool UseBetterEcc { get; set; }
            [DataMember]
            public bool IsReadOnlyUseBetterEcc { get; set; }
        }

        /// <summary>
        /// SIP account, transport, media and codec settings with the same value and flag pairing as
        /// CTI. The codec flags are the exceptions, as described at Codec_1 and VideoCodec_1.
        /// </summary>
        [DataContract]
        public class SIP {
            [DataMember]
            public DialPlanRule[] Rules { get; set; }
            [DataMember]
            public bool IsReadOnlyRules { get; set; }
            [DataMember]
            public string DisplayName { get; set; }
            [DataMember]
            public bool IsReadOnlyDisplayName { get; set; }
            [DataMember]
            public string UserName { get; set; }
            [DataMember]
            public bool IsReadOnlyUserName { get; set; }
            [DataMember]
            public string Password { get; set; }
            [DataMember]
            public bool IsReadOnlyPassword { get; set; }
            [DataMember]
            public string Voicemail { get; set; }
            [DataMember]
            public bool IsReadOnlyVoicemail { get; set; }
            [DataMember]
            public string PhoneNumber { get; set; }
            [DataMember]
            public bool IsReadOnlyPhoneNumber { get; set; }
            [DataMember]
            public string Registrar { get; set; }
            [DataMember]
            public bool IsReadOnlyRegistrar { get; set; }
            [DataMember]
            public string Domain { get; set; }
            [DataMember]
            public bool IsReadOnlyDomain { get; set; }
            [DataMember]
            public string OutboundProxy { get; set; }
            [DataMember]
            public bool IsReadOnlyOutboundProxy { get; set; }
            [DataMember]
            public string Realm { get; set; }
            [DataMember]
            public bool IsReadOnlyRealm { get; set; }
            /// <summary>
            /// ListeningPort, PortFrom, PortTo, Reregister and Dscp are ints, so when a member is
            /// absent from the data it reads as 0 rather than null.
            /// </summary>
            [DataMember]
            public int ListeningPort { get; set; }
            [DataMember]
            public bool IsReadOnlyListeningPort { get; set; }
            [DataMember]
            public bool UdpKeepAlive { get; set; }
            [DataMember]
            public bool IsReadOnlyUdpKeepAlive { get; set; }
            [DataMember]
            public bool SRTP { get; set; }
            [DataMember]
            public bool IsReadOnlySRTP { get; set; }
            /// <summary>
            /// Protocol, DTMFMode and DnsMode are strings. When the copy destination is an enum,
            /// CopyPropertyFromProvisioningImpl runs Enum.Parse on this text case-sensitively, so
            /// it must equal one of that enum's names. CopyPropertyToProvisioning writes the enum's
            /// name back as text.
            /// </summary>
            [DataMember]
            public string Protocol { get; set; }
            [DataMember]
            public bool IsReadOnlyProtocol { get; set; }
            /// <summary>
            /// The flag for Codec_N is IsReadOnlyAudioCodecN. For names starting with Codec_,
            /// GetReadOnlyName drops the underscore and adds the Audio prefix, so Codec_3 becomes
            /// IsReadOnlyAudioCodec3.
            /// </summary>
            [DataMember]
            public string Codec_1 { get; set; }
            [DataMember]
            public bool IsReadOnlyAudioCodec1 { get; set; }
            [DataMember]
            public string Codec_2 { get; set; }
            [DataMember]
            public bool IsReadOnlyAudioCodec2 { get; set; }
            [DataMember]
            public string Codec_3 { get; set; }
            [DataMember]
            public bool IsReadOnlyAudioCodec3 { get; set; }
            [DataMember]
            public string Codec_4 { get; set; }
            [DataMember]
            public bool IsReadOnlyAudioCodec4 { get; set; }
            [DataMember]
            public string Codec_5 { get; set; }
            [DataMember]
            public bool IsReadOnlyAudioCodec5 { get; set; }
            [DataMember]
            public string DTMFMode { get; set; }
            [DataMember]
            public bool IsReadOnlyDTMFMode { get; set; }
            [DataMember]
            public int PortFrom { get; set; }
            [DataMember]
            public bool IsReadOnlyPortFrom { get; set; }
            [DataMember]
            public int PortTo { get; set; }
            [DataMember]
            public bool IsReadOnlyPortTo { get; set; }
            [DataMember]
            public int Reregister { get; set; }
            [DataMember]
            public bool IsReadOnlyReregister { get; set; }
            [DataMember]
            public string StunServer { get; set; }
            [DataMember]
            public bool IsReadOnlyStunServer { get; set; }
            [DataMember]
            public int Dscp { get; set; }
            [DataMember]
            public bool IsReadOnlyDscp { get; set; }
            [DataMember]
            public string DnsMode { get; set; }
            [DataMember]
            public bool IsReadOnlyDnsMode { get; set; }
            /// <summary>
            /// For VideoCodec_N the helper only drops the underscore, so VideoCodec_2 maps to
            /// IsReadOnlyVideoCodec2. The earlier Codec_ branch doesn't catch these names because
            /// they don't start with Codec_.
            /// </summary>
            [DataMember]
            public string VideoCodec_1 { get; set; }
            [DataMember]
            public bool IsReadOnlyVideoCodec1 { get; set; }
            [DataMember]
            public string VideoCodec_2 { get; set; }
            [DataMember]
            public bool IsReadOnlyVideoCodec2 { get; set; }
            [DataMember]
            public string VideoCodec_3 { get; set; }
            [DataMember]
            public bool IsReadOnlyVideoCodec3 { get; set; }
            [DataMember]
            public string VideoFPS { get; set; }
            [DataMember]
            public bool IsReadOnlyVideoFPS { get; set; }
            [DataMember]
            public string VideoQuality { get; set; }
            [DataMember]
            public bool IsReadOnlyVideoQuality { get; set; }
            [DataMember]
            public string Pbx { get; set; }
            [DataMember]
            public bool IsReadOnlyPbx { get; set; }
        }


        [DataMember]
        public bool ShowKeypad { get; set; }

        [DataMember]
        public bool IsReadOnlyShowKeypad { get; set; }

        [DataMember]
        public bool ShowQuickCallSidebar { get; set; }

        [DataMember]
        public bool IsReadOnlyShowQuickCallSidebar { get; set; }

        [DataMember]
        public bool ShowQuickAccess { get; set; }

        [DataMember]
        public bool IsReadOnlyShowQuickAccess { get; set; }

        [DataMember]
        public bool WindowsStartup { get; set; }

        [DataMember]
        public bool IsReadOnlyWindowsStartup { get; set; }
        
        /// <summary>
        /// The initializer runs only when the object is created with new.
        /// DataContractJsonSerializer builds instances without running initializers, so
        /// deserialized data lacking CTIData leaves this null, and the same holds for SIPData.
        /// </summary>
        [DataMember]
        public CTI CTIData { get; set; } = new CTI();

        [DataMember]
        public SIP SIPData { get; set; } = new SIP();

        /// <summary>
        /// These rules are separate from CTIData.Rules and SIPData.Rules, have their own flag, and
        /// likewise start as null.
        /// </summary>
        [DataMember]
        public DialPlanRule[] SearchRules { get; set; }

        [DataMember]
        public bool IsReadOnlySearchRules { get; set; }

    }
}

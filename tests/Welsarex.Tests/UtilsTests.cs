/*
 * Checks the static Utils helpers. Registry access fails without names, and a value written under
 * a product subkey can be read back. Provisioning data survives serialization. Single properties
 * are copied between provisioning data and the program's settings together with their read-only
 * flags. GetDescription and SafeGet are checked too. Tests that clear Utils' names restore them in
 * finally, because the names are static and shared with other tests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Welsarex.DataStructures;
using Xunit;

namespace Welsarex.Tests
{
    public class UtilsTests
    {
        /// <summary>
        /// TLS carries a Description attribute and UDP has none, so both outcomes of GetDescription
        /// can be checked.
        /// </summary>
        public enum Transport
        {
            UDP,
            [Description("Transport Layer Security")]
            TLS
        }

        /// <summary>
        /// The program's side of provisioning: the same names, with enums where the data has strings.
        /// </summary>
        public class PhoneSettings
        {
            /// <summary>
            /// Codec_1's read-only flag is IsReadOnlyAudioCodec1, not a name formed from Codec_1,
            /// and both copy methods find it.
            /// </summary>
            public string Codec_1 { get; set; }
            public bool IsReadOnlyAudioCodec1 { get; set; }
            /// <summary>
            /// An enum here, while the provisioning data keeps the same setting as a string.
            /// </summary>
            public Transport Protocol { get; set; }
            public bool IsReadOnlyProtocol { get; set; }
        }

        [Fact]
        public void Registry_helpers_need_the_company_and_product_names()
        {
            // With no company name both registry helpers throw InvalidOperationException instead
            // of touching the registry.
            Utils.Init(null, "LibraryTests");
            try
            {
                Assert.Throws<InvalidOperationException>(() => Utils.WhenProductRegKey(key => { }));
                Assert.Throws<InvalidOperationException>(() => Utils.WithProductRegSubKey("Calls", key => { }));
            }
            finally
            {
                // The test names are restored even if an assert fails, because the names are
                // static.
                Utils.Init("WelsarexTests", "LibraryTests");
            }
        }

        [Fact]
        public void A_value_written_under_a_product_subkey_reads_back()
        {
            Utils.Init("WelsarexTests", "LibraryTests");
            Utils.WhenProductRegSubKey("Calls", key => key.SetValue("Last", "0791234567"));

            object read = null;
            Utils.WithProductRegSubKey("Calls", key => read = key.GetValue("Last"));

            Assert.Equal("0791234567", read);
        }

        [Fact]
        public void Provisioning_survives_Serialize_then_Deserialize()
        {
            var provisioning = new AvayaBreezeProvisioning { ShowKeypad = true };
            provisioning.CTIData.Extension = "4711";
            provisioning.CTIData.Rules = new[] { new DialPlanRule { Name = "intl", Match = "0xxxxxxxxx", Remove = "0", Add = "+41" } };
            provisioning.SIPData.Codec_1 = "PCMA";
            provisioning.SIPData.IsReadOnlyAudioCodec1 = true;
            provisioning.SIPData.ListeningPort = 5060;

            // Serialize and then Deserialize into the same type; the asserts cover top-level,
            // nested CTI and SIP values, the rules array and a number.
            var copy = provisioning.Serialize().Deserialize<AvayaBreezeProvisioning>();

            Assert.True(copy.ShowKeypad);
            Assert.Equal("4711", copy.CTIData.Extension);
            Assert.Equal("+41", Assert.Single(copy.CTIData.Rules).Add);
            Assert.Equal("PCMA", copy.SIPData.Codec_1);
            Assert.True(copy.SIPData.IsReadOnlyAudioCodec1);
            Assert.Equal(5060, copy.SIPData.ListeningPort);
        }

        [Fact]
        public void CopyPropertyFromProvisioning_copies_the_value_with_its_read_only_flag()
        {
            var sip = new AvayaBreezeProvisioning.SIP { Codec_1 = "G722", IsReadOnlyAudioCodec1 = true, Protocol = "TLS" };
            var settings = new PhoneSettings();

            // With false, false, both the value G722 and the source's read-only flag true are
            // copied.
            settings.CopyPropertyFromProvisioning("Codec_1", sip, false, false);
            Assert.Equal("G722", settings.Codec_1);
            Assert.True(settings.IsReadOnlyAudioCodec1);

            // A true last argument leaves the flag false although the source still marks the
            // setting read-only.
            settings.CopyPropertyFromProvisioning("Codec_1", sip, false, true);
            Assert.False(settings.IsReadOnlyAudioCodec1);

            // A true third argument converts the string TLS into Transport.TLS.
            settings.CopyPropertyFromProvisioning("Protocol", sip, true, false);
            Assert.Equal(Transport.TLS, settings.Protocol);

            // On a later run a setting that is not read-only keeps the local value.
            sip.IsReadOnlyAudioCodec1 = false;
            settings.Codec_1 = "PCMU";
            settings.CopyPropertyFromProvisioning("Codec_1", sip, false, false);
            Assert.Equal("PCMU", settings.Codec_1);
        }

        [Fact]
        public void CopyPropertyToProvisioning_flag_comes_from_forceReadOnly_then_old_data_then_the_source()
        {
            var settings = new PhoneSettings { Protocol = Transport.TLS, IsReadOnlyAudioCodec1 = false };
            var oldSip = new AvayaBreezeProvisioning.SIP { IsReadOnlyAudioCodec1 = true };
            var sip = new AvayaBreezeProvisioning.SIP();

            // The enum is written back as its name, TLS.
            sip.CopyPropertyToProvisioning("Protocol", settings, false, null);
            Assert.Equal("TLS", sip.Protocol);

            // forceReadOnly wins: the flag is true although the settings and the old data both
            // hold false.
            sip.CopyPropertyToProvisioning("IsReadOnlyAudioCodec1", settings, true, new AvayaBreezeProvisioning.SIP());
            Assert.True(sip.IsReadOnlyAudioCodec1);

            sip = new AvayaBreezeProvisioning.SIP();
            // Without forcing, the old data's true wins over the settings' false.
            sip.CopyPropertyToProvisioning("IsReadOnlyAudioCodec1", settings, false, oldSip);
            Assert.True(sip.IsReadOnlyAudioCodec1);

            settings.IsReadOnlyAudioCodec1 = true;
            // Old data is given, so its false wins over the settings' true.
            sip.CopyPropertyToProvisioning("IsReadOnlyAudioCodec1", settings, false, new AvayaBreezeProvisioning.SIP());
            Assert.False(sip.IsReadOnlyAudioCodec1);

            // With no old data the flag comes from the settings, giving true.
            sip.CopyPropertyToProvisioning("IsReadOnlyAudioCodec1", settings, false, null);
            Assert.True(sip.IsReadOnlyAudioCodec1);
        }

        [Fact]
        public void GetDescription_prefers_the_Description_attribute_over_the_name()
        {
            Assert.Equal("Transport Layer Security", Transport.TLS.GetDescription());
            // With no attribute the enum member's name is used.
            Assert.Equal("UDP", Transport.UDP.GetDescription());
        }

        [Fact]
        public void SafeGet_gives_the_default_for_a_missing_key()
        {
            var dict = new Dictionary<string, int> { { "a", 1 } };

            Assert.Equal(1, dict.SafeGet("a", 7));
            // A missing key gives the supplied default without adding it.
            Assert.Equal(7, dict.SafeGet("b", 7));
        }
    }
}

/*
 * Runs XmlHelper against a folder of its own for each test. The constructor sets the static
 * folder, company and product names, and Dispose removes the folder. UserSettings has one value
 * stored encrypted and one never written. The tests cover saving and loading, decrypting a value
 * stored without the ! mark, and re-reading the provisioning file only when its write time
 * changes.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using Interfaces;
using Welsarex.Crypter;
using Welsarex.Settings;
using Xunit;

namespace Welsarex.Tests
{
    public class XmlHelperTests : IDisposable
    {
        public class UserSettings : XmlHelper
        {
            public string UserName { get; set; }

            [AttrCrypted(IsCrypted = true)]
            public string Password { get; set; }

            [AttrIgnore(Ignore = true)]
            public string Session { get; set; }
        }

        /// <summary>
        /// A new GUID per test instance keeps tests from reading each other's files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "WelsarexTests-" + Guid.NewGuid().ToString("N"));

        public XmlHelperTests()
        {
            XmlHelper.SettingsFolderPath = folder;
            // Encryption keys come from these static names, as the encryption in the second test
            // shows, so each test sets them before any file is read or written.
            XmlHelper.CompanyName = "WelsarexTests";
            XmlHelper.ProductName = "LibraryTests";
            Properties.CompanyName = "WelsarexTests";
            Utils.Init("WelsarexTests", "LibraryTests");
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>
        /// Waits up to ten seconds for OnPreLoaded, so the properties are read only after loading.
        /// </summary>
        private static UserSettings Loaded()
        {
            var settings = new UserSettings { SubGroupName = "user" };
            var preLoaded = new ManualResetEvent(false);
            settings.OnPreLoaded += (sender, isCancel) => preLoaded.Set();
            settings.Load(false);
            Assert.True(preLoaded.WaitOne(10000), "OnPreLoaded was not raised");
            return settings;
        }

        [Fact]
        public void Saved_settings_load_back_with_the_password_encrypted_on_disk()
        {
            var settings = new UserSettings { SubGroupName = "user", UserName = "alice", Password = "secret", Session = "temporary" };

            Assert.True(settings.Save(false));

            XElement root = XDocument.Load(settings.GetSettingsFileName()).Root;
            string stored = root.Element("Password").Value;
            // Encrypted values are stored with a leading ! and without the plain text.
            Assert.StartsWith("!", stored);
            Assert.DoesNotContain("secret", stored);
            Assert.Equal("alice", root.Element("UserName").Value);
            // The ignored property is neither written to the file nor set on loading.
            Assert.Null(root.Element("Session"));

            UserSettings loaded = Loaded();
            Assert.Equal("alice", loaded.UserName);
            Assert.Equal("secret", loaded.Password);
            Assert.Null(loaded.Session);
        }

        [Fact]
        public void A_crypted_value_without_the_mark_is_decrypted_with_the_product_key()
        {
            // The folder is created by hand because this file is written directly, not through
            // Save.
            Directory.CreateDirectory(Path.Combine(folder, "Settings", "user"));
            string cipher = Engine.Encrypt("secret", XmlHelper.ProductName, XmlHelper.CompanyName);
            // The value is marked iscrypted but has no leading !, so Load must decrypt it with the
            // product key.
            new XElement("settings", new XElement("Password", new XAttribute("iscrypted", "true"), cipher))
                .Save(new UserSettings { SubGroupName = "user" }.GetSettingsFileName());

            Assert.Equal("secret", Loaded().Password);
        }

        [Fact]
        public void CheckFileProvisioning_decrypts_the_file_only_when_its_time_changed()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Provisioning.xml");
            new XElement("provisioning", new XElement("sip",
                new XElement("user", new XAttribute("iscrypted", "false"), "bob"),
                new XComment("a comment between settings does not stop the walk"),
                new XElement("password", new XAttribute("iscrypted", "true"), "!" + Engine.Encrypt("pw")))).Save(path);
            // Clearing the stored time makes the first check treat the file as changed.
            Utils.WhenProductRegKey(key => key.DeleteValue("LastProvDate", false));
            var helper = new UserSettings();
            try
            {
                helper.CheckFileProvisioning();
                XElement sip = XElement.Parse(XmlHelper.ProvisioningFileData).Element("sip");
                Assert.Equal("pw", sip.Element("password").Value);
                Assert.Equal("bob", sip.Element("user").Value);

                // A marker value shows whether the next check reads the file again; with the time
                // unchanged it does not.
                XmlHelper.ProvisioningFileData = "unchanged";
                helper.CheckFileProvisioning();
                Assert.Equal("unchanged", XmlHelper.ProvisioningFileData);

                // Moving the write time back still counts as a change, so any difference in time
                // triggers a new read.
                File.SetLastWriteTime(path, DateTime.Now.AddMinutes(-5));
                helper.CheckFileProvisioning();
                Assert.Contains(">pw<", XmlHelper.ProvisioningFileData);
            }
            finally
            {
                // The file sits in the application folder rather than the test folder, so it is
                // deleted here.
                File.Delete(path);
            }
        }
    }
}

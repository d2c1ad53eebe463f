/*
 * Base class for settings objects kept as XML. Save reflects over the public properties and writes
 * each non-null value as an element named after the property, encrypted where AttrCrypted asks for
 * it. Load records whether the file exists, then runs beginLoad on a thread-pool thread; beginLoad
 * converts each element back by name, calls EnsureDefaults and raises OnPreLoaded. One static lock
 * serializes saves and loads across all instances. CheckFileProvisioning reads a separate
 * provisioning file when its write time changes.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using Interfaces;
using IsPhone;
using Microsoft.Win32;
using Welsarex.Crypter;

namespace Welsarex.Settings
{
    public class XmlHelper
    {
        #region Delegates

        private delegate void LoadHandler(bool isCancel);
        public delegate void SettingsChangedHandler(object sender, Boolean isCancel);
        public delegate void SettingsSaveHandler(object sender);

        #endregion
        #region Events

        /// <summary>
        /// OnPreLoaded runs on the loading thread after EnsureDefaults. OnChanged runs inside
        /// Save's lock when requested. OnLoaded is raised only through Loaded. OnSave is raised
        /// after a successful Save.
        /// </summary>
        public event SettingsChangedHandler OnPreLoaded = null;
        public event SettingsChangedHandler OnChanged = null;
        public event SettingsChangedHandler OnLoaded = null;
        public event SettingsSaveHandler OnSave = null;

        #endregion
        #region Consts

        private const string SETTINGS_SUBFOLDER = "Settings";
        private const string SETTINGS_FILENAME = "Settings.xml";
        private const string ROOT_ELEMENT = "settings";
        private const string CRYPTED_ATTRIBUTE = "iscrypted";
        private const string REGISTRY_VALUE_NAME = "LastProvDate";
        private const string PROVISIONING_FILENAME = "Provisioning.xml";

        #endregion

        #region Private attributes

        /// <summary>
        /// Because this is static, every instance shares one base folder. The SettingsFolderPath
        /// getter appends "Settings", so after setting a base X, reads return X\Settings.
        /// </summary>
        private static string _settingsFilePath = string.Empty;
        /// <summary>
        /// Shared by all instances. A C# lock is reentrant on the same thread, which lets beginLoad
        /// call Save while already holding it.
        /// </summary>
        private static object _thisLock = new object();

        #endregion

        #region Properties

        /// <summary>
        /// The per-instance subfolder; it must be set before Save or Load, because Path.Combine
        /// throws on null.
        /// </summary>
        public string SubGroupName { get; set; }

        public static String SettingsFolderPath
        {
            get { return Path.Combine(_settingsFilePath, SETTINGS_SUBFOLDER); }
            set { _settingsFilePath = value; }
        }
        public static string CompanyName { get; set; }
        public static string ProductName { get; set; }
        public static string SettingsXml { get; set; }
        public static string ProvisioningUser { get; set; }
        public static string ProvisioningPwd { get; set; }
        public static string ProvisioningFileData { get; set; }
        public Boolean SettingsFilePresent { get; private set; }
        public static Boolean IsProvisioningSettingsXml { get; set; }
        /// <summary>
        /// Static, so the most recent Load of any instance decides it: false whenever
        /// IsProvisioningSettingsXml is set, otherwise true when the file was missing.
        /// </summary>
        public static Boolean IsFirstTime { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Saves the settings to Settings.xml
        /// </summary>
        public Boolean Save(bool triggerOnChanged)
        {
            lock (_thisLock)
            {
                try
                {
                    if (!Directory.Exists(Path.Combine(SettingsFolderPath, SubGroupName)))
                        Directory.CreateDirectory(Path.Combine(SettingsFolderPath, SubGroupName));

                    XmlDocument doc = new XmlDocument();
                    XmlNode rootElement = doc.AppendChild(doc.CreateElement(ROOT_ELEMENT));

                    // GetProperties returns public static and inherited properties as well as
                    // instance ones, so every public property, this class's own included, is
                    // written unless it carries AttrIgnore with Ignore set to true.
                    foreach (PropertyInfo info in this.GetType().GetProperties())
                    {
                        // A property whose attribute lookup or getter throws is skipped on its
                        // own, and the remaining properties are still written.
                        try
                        {
                            // Ignore Configuration attributes
                            if (ShouldIgnore(info))
                                continue;

                            Boolean CryptedAttrActive = false;

                            // get crypted flag
                            object[] attrList = info.GetCustomAttributes(typeof(AttrCrypted), true);
                            // Only the first AttrCrypted found counts, and only when its IsCrypted
                            // is true.
                            if (attrList.Length > 0)
                            {
                                AttrCrypted attrCrypted = attrList.GetValue(0) as AttrCrypted;
                                if (attrCrypted != null)
                                    CryptedAttrActive = attrCrypted.IsCrypted;
                            }

                            object infoValue = info.GetValue(this, null);

                            // Null values are not written, so on the next load that property keeps
                            // whatever value it held before.
                            if (infoValue != null)
                            {
                                // create element                               
                                XmlElement element = doc.CreateElement(info.Name);

                                // create attribute                                
                                XmlAttribute cryptedAttribute = doc.CreateAttribute(CRYPTED_ATTRIBUTE);
                                // Boolean.ToString writes "True" or "False"; loading lower-cases
                                // the value before comparing it with "true".
                                cryptedAttribute.Value = CryptedAttrActive.ToString();
                                element.Attributes.Append(cryptedAttribute);

                                // add inner text                               
                                element.InnerText = infoValue.ToString();
                                // The "!" prefix marks text produced by Crypter.Engine, and
                                // Decrypt relies on it to choose Engine over SecurityHelper. Empty
                                // values stay empty and unencrypted even when they are flagged.
                                if (CryptedAttrActive && !String.IsNullOrEmpty(infoValue.ToString()))
                                    element.InnerText = "!" + Crypter.Engine.Encrypt(infoValue.ToString());

                                rootElement.AppendChild(element);
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Writes to SettingsFolderPath\SubGroupName\Settings.xml, replacing any
                    // earlier file.
                    doc.Save(GetSettingsFileName());

                    if (triggerOnChanged)
                        OnChanged?.Invoke(this, false);
                }
                catch
                {
                    // A failure outside the per-property catch, such as a null SubGroupName or a
                    // failed write, returns false and raises neither OnChanged nor OnSave.
                    return false;
                }
            }

            if (OnSave != null)
                OnSave(this);

            return true;
        }

        /// <summary>
        /// Only the first AttrIgnore counts, and only when its Ignore is true, so a bare
        /// [AttrIgnore] keeps the property.
        /// </summary>
        private static bool ShouldIgnore(PropertyInfo p)
        {
            object[] attrList = p.GetCustomAttributes(typeof(AttrIgnore), true);

            if (attrList.Length > 0)
            {
                AttrIgnore attrIgnore = attrList.GetValue(0) as AttrIgnore;
                if (attrIgnore != null && attrIgnore.Ignore)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the full path to the setting file os specific
        /// </summary>
        public string GetSettingsFileName()
        {
            return Path.Combine(GetSettingsPath(), SETTINGS_FILENAME);
        }
        /// <summary>
        /// Gets the full path to the setting folder os specific
        /// </summary>
        public string GetSettingsPath()
        {
            return Path.Combine(SettingsFolderPath, SubGroupName);
        }

        /// <summary>
        /// Loads all settings from Settings.xml
        /// </summary>
        public void Load(Boolean isCancel)
        {      
            // Load returns at once. The file is read on a thread-pool thread, and completion is
            // signalled through OnPreLoaded.
            LoadHandler del = new LoadHandler(beginLoad);
            // This is checked before the background read can create the file, so it reflects what
            // was on disk when Load was called.
            SettingsFilePresent = File.Exists(GetSettingsFileName());

            if (IsProvisioningSettingsXml)
                IsFirstTime = false;
            else
                IsFirstTime = !SettingsFilePresent;

            // start the async request
            del.BeginInvoke(isCancel, null, null);
        }

        /// <summary>
        /// Check if provisioning file was modified. Caution: this was based on registry. If we need restriction of users we may need another way.
        /// </summary>
        public void CheckFileProvisioning()
        {
            try
            {
                String provisioningFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PROVISIONING_FILENAME);

                // When the file is absent or its write time is unchanged, ProvisioningFileData is
                // left as it was.
                if (File.Exists(provisioningFilePath))
                {
                    FileInfo fileInfo = new FileInfo(provisioningFilePath);
                    // The write time, as short date plus long time text, is compared with the
                    // stored registry value. A missing value reads as empty, so the first run
                    // always processes the file.
                    if (fileInfo.LastWriteTime.ToShortDateString() + " " + fileInfo.LastWriteTime.ToLongTimeString() != getRegistryValue(REGISTRY_VALUE_NAME))
                    {
                        // The stamp is stored before parsing, so a file that fails to parse is not
                        // retried until its write time changes again.
                        setRegistryValue(REGISTRY_VALUE_NAME, fileInfo.LastWriteTime.ToShortDateString() + " " + fileInfo.LastWriteTime.ToLongTimeString());
                        try
                        {
                            ProvisioningFileData = string.Empty;
                            XmlDocument xmlDocument = new XmlDocument();
                            // With no resolver, external DTDs or entities are not fetched while
                            // loading.
                            xmlDocument.XmlResolver = null;
                            String xmlString = File.ReadAllText(provisioningFilePath);
                            xmlDocument.Load(new StringReader(xmlString));
                            recurseXmlDocument(xmlDocument.DocumentElement);
                            // Holds the document with its crypted values already decrypted in
                            // place.
                            ProvisioningFileData = xmlDocument.OuterXml;
                        }
                        catch
                        {
                            ProvisioningFileData = string.Empty;
                            // On AvayaBreeze the raw file text is kept even though it did not
                            // parse; on other platforms the data stays empty.
                            if (Interfaces.Properties.PlatformType == Interfaces.PlatformType.AvayaBreeze)
                                ProvisioningFileData = File.ReadAllText(provisioningFilePath);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Walks the tree depth first, going to the first child and then to each next sibling.
        /// Elements whose iscrypted is "true" in any case and whose text is non-empty get their
        /// InnerText replaced by Decrypt's result, which also drops their child nodes. In
        /// &lt;settings&gt;&lt;A iscrypted="True"&gt;x&lt;/A&gt;&lt;B
        /// iscrypted="False"&gt;y&lt;/B&gt;&lt;/settings&gt;, only A's text passes through Decrypt.
        /// </summary>
        private void recurseXmlDocument(XmlNode root)
        {
            if (root is XmlElement)
            {
                if (root.Attributes != null && root.Attributes.Count > 0)
                {
                    XmlAttribute cryptAtt = root.Attributes[CRYPTED_ATTRIBUTE];
                    if (cryptAtt != null && cryptAtt.Value.ToLower() == "true" && !String.IsNullOrEmpty(root.InnerText))
                        root.InnerText = Decrypt(root.InnerText);
                }

                if (root.HasChildNodes)
                    recurseXmlDocument(root.FirstChild);
            }

            // Comments and text between the settings are passed over, not taken as the end.
            if (root.NextSibling != null)
                recurseXmlDocument(root.NextSibling);
        }

        /// <summary>
        /// This is the only place OnLoaded is raised; neither Load nor beginLoad calls it.
        /// </summary>
        public void Loaded(Boolean isCancel)
        {
            if (OnLoaded != null)
                OnLoaded(this, isCancel);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns an empty string when the value is absent or when reading throws.
        /// </summary>
        private string getRegistryValue(string name)
        {
            string ret = string.Empty;

            try
            {
                Utils.WithProductRegKey(rk =>
                {
                    var result = rk.GetValue(name);
                    if(result != null)
                        ret = result.ToString();
                });
            }
            catch
            {
            }

            return ret;
        }

        /// <summary>
        /// Failures are swallowed, so the next CheckFileProvisioning sees the old stamp or none and
        /// reads the file again.
        /// </summary>
        private void setRegistryValue(string name, string value)
        {
            try
            {
                Utils.WithProductRegKey(rk =>
                {
                    rk.SetValue(name, value);
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads all settings from Settings.xml
        /// </summary>
        private void beginLoad(Boolean isCancel)
        {
            try
            {
                lock (_thisLock)
                {
                    // A missing file is first written from the current property values through
                    // Save(true), which also raises OnChanged and OnSave, so a first run loads
                    // back what it just saved.
                    if (!File.Exists(GetSettingsFileName()))
                        Save(true);

                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(GetSettingsFileName());

                    XmlNodeList rootNodeList = doc.GetElementsByTagName(ROOT_ELEMENT);
                    // Without a settings element the method returns here, and EnsureDefaults and
                    // OnPreLoaded do not run.
                    if (rootNodeList.Count == 0)
                        return;

                    Type type = this.GetType();

                    foreach (XmlNode xmlNode in rootNodeList[0])
                    {
                        // These two elements are never read back, so those properties keep their
                        // in-memory values. The first name is compared ignoring case; the second
                        // must match exactly.
                        if (xmlNode.Name.ToLower() == "selectedlanguage" || xmlNode.Name == "RegistryWindowsStartup")
                            continue;

                        Boolean CryptedAttrActive = false;

                        // get crypted flag
                        XmlAttribute attrib = xmlNode.Attributes[CRYPTED_ATTRIBUTE];
                        if (attrib != null)
                            CryptedAttrActive = attrib.Value.ToLower() == "true";

                        try
                        {
                            // The lookup uses the exact, case-sensitive element name. Elements
                            // with no matching public property, or with an ignored one, are
                            // skipped.
                            PropertyInfo info = type.GetProperty(xmlNode.Name);
                            if (info == null)
                                continue;

                            if (ShouldIgnore(info))
                                continue;

                            string value = xmlNode.InnerText;
                            if (CryptedAttrActive && !String.IsNullOrEmpty(value))
                                value = Decrypt(value);
                            // The converter parses the text, then setValue unwraps Nullable. For
                            // an int? property, "42" becomes 42. An empty string yields null,
                            // which ChangeType rejects for int, so the catch leaves the property
                            // unchanged.
                            TypeConverter converter = TypeDescriptor.GetConverter(info.PropertyType);
                            setValue(info, this, converter.ConvertFrom(value));                            
                        }
                        catch
                        {
                        }
                    }
                }

                // Runs after every element has been applied and outside the lock, still on the
                // loading thread, and is followed by OnPreLoaded.
                EnsureDefaults();

                if (OnPreLoaded != null)
                    OnPreLoaded(this, isCancel);
            }
            catch (Exception ex)
            {
                // Any failure while reading, such as malformed XML, deletes the file and rewrites
                // it from the current values through Save(true). OnPreLoaded is not raised on this
                // path.
                if (File.Exists(GetSettingsFileName()))
                    File.Delete(GetSettingsFileName());

                ex.Log();
                Save(true);
            }
        }

        /// <summary>
        /// Text starting with "!" came from Crypter.Engine and is decrypted with
        /// Interfaces.Properties.CompanyName. Anything else goes to SecurityHelper with this
        /// class's own CompanyName and ProductName, which are separate static properties.
        /// </summary>
        private static string Decrypt(string value)
        {            
            if (value.StartsWith("!"))
            {
                value = Crypter.Engine.Decrypt(value.Substring(1));
            }
            else
            {
                value = SecurityHelper.DecryptString(CompanyName, ProductName, value);
            }
            return value;
        }

        /// <summary>
        /// Ensures default values
        /// </summary>
        public virtual void EnsureDefaults()
        {
                        
        }
        
        private T ConvertTo<T>(object value)
        {
            return (T)Convert.ChangeType(value, typeof(T));
        }

        private void setValue(PropertyInfo info, object instance, object value)
        {
            // A Nullable<T> property is converted to T, because Convert.ChangeType cannot target
            // Nullable directly.
            Type type = isNullable(info.PropertyType) ? Nullable.GetUnderlyingType(info.PropertyType) : info.PropertyType;
            object val = Convert.ChangeType(value, type);
            info.SetValue(instance, val, null);
        }

        private bool isNullable(Type type)
        {
            if (type == null) 
                throw new ArgumentNullException("type");
            // True for Nullable<T> types such as int?; a null type throws.
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        #endregion        
    }
}

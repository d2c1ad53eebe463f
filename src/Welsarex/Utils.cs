namespace Welsarex {

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using System.Reflection;
    using Microsoft.Win32;
    using System.IO;
    using System.Text;
    using System.Runtime.Serialization.Json;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A misc class containing various helper methods.
    /// </summary>
    public static class Utils {
        /// <summary>
        /// Together with ProductName this forms the registry path under HKCU\Software; both must be
        /// non-empty before any registry helper runs or CheckNames throws
        /// InvalidOperationException.
        /// </summary>
        public static string CompanyName { get; set; }

        public static string ProductName { get; set; }

        /// <summary>
        /// This extension method enables 'fire and forget' processing on anything.
        /// </summary>
        public static void Forget(this object task) { }

        /// <summary>
        /// This extension method returns the value of a description attribute on an enum
        /// </summary>
        public static string GetDescription(this Enum value) {
            // A combined flags value or an undefined number has no name, so GetName returns null
            // and the method falls back to ToString, which prints the number or the flag list.
            var enumType = value.GetType();

            // Get the name of the value, which is a string.
            // then later use GetField to get the enum
            // and then we can use a different type of attribute off that.
            string name = Enum.GetName(enumType, value);
            if (name != null) {
                //We can use that name to get the correct enum:
                FieldInfo field = enumType.GetField(name);
                if (field != null) {

                    // Now we specify the type of description attribute we want.
                    DescriptionAttribute attr =
                           Attribute.GetCustomAttribute(field,
                             typeof(DescriptionAttribute)) as DescriptionAttribute;
                    if (attr != null) {
                        return attr.Description;
                    }
                }

                //If no description attribute we just return the string or the .ToString()
            }
            return value.ToString();
        }

        /// <summary>
        /// This method queues the action on the UI thread.
        /// </summary>
        public static void Queue(this Control window, Action action) {
            // BeginInvoke only posts the action and returns at once; exceptions thrown by the
            // action surface on the UI thread, not to the caller.
            window.Dispatcher.BeginInvoke(action, DispatcherPriority.Normal);
        }
        public static void AppQueue(Action action) {
            // This runs synchronously on the application's UI thread, also when called from a
            // worker thread.
            Application.Current.Dispatcher.Invoke(action, DispatcherPriority.Normal);
        }

        public static void AppWait(Action action) {
            Application.Current.Dispatcher.Invoke(action, DispatcherPriority.Normal);
        }

        public static void AppWaitWeb(Action action) {
            Application.Current.Dispatcher.Invoke(action, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Opens a registry key for the user's company + product, which WILL be created
        /// </summary>
        public static void WhenProductRegKey(Action<RegistryKey> action) {
            WhenProductRegSubKey(null, action);
        }

        /// <summary>
        /// Opens a registry subkey for the user's company + product, which WILL be created
        /// </summary>
        public static void WhenProductRegSubKey(String subKey, Action<RegistryKey> action) {
            CheckNames();

            // CreateSubKey opens the key or creates the whole path, so a first run with no
            // existing key still reaches the action.
            using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(GetKeyPath(subKey))) {
                if (regKey != null) action(regKey);
            }
        }

        /// <summary>
        /// Opens a registry key for the user's company + product
        /// </summary>
        public static void WithProductRegKey(Action<RegistryKey> action) {
            WithProductRegSubKey(null, action);
        }

        /// <summary>
        /// Opens a registry subkey for the user's company + product
        /// </summary>
        public static void WithProductRegSubKey(String subKey, Action<RegistryKey> action) {
            String path = GetKeyPath(subKey);

            // This also uses CreateSubKey, so it creates the key just as WhenProductRegSubKey
            // does; the difference is that a null key throws here instead of skipping the action.
            using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(path)) {
                if (regKey == null) {
                    throw new Exception("Can't open registry: '" + path + "'");
                }

                action(regKey);
            }
        }

        private static String GetKeyPath(String subKey) {
            const String FORMAT_S = "Software\\{0}\\{1}";
            const String FORMAT_L = "Software\\{0}\\{1}\\{2}";

            CheckNames();

            // Example: company "Acme", product "Phone", subKey "Calls" gives
            // "Software\Acme\Phone\Calls"; a null or empty subKey gives "Software\Acme\Phone".
            return String.IsNullOrEmpty(subKey)
                   ? String.Format(FORMAT_S, CompanyName, ProductName)
                   : String.Format(FORMAT_L, CompanyName, ProductName, subKey);
        }

        private static void CheckNames() {
            if (String.IsNullOrEmpty(CompanyName) || String.IsNullOrEmpty(ProductName)) {
                throw new InvalidOperationException();
            }
        }

        public static void Init(String companyName, String productName) {
            CompanyName = companyName;
            ProductName = productName;
        }

        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetCheckConnection(string lpszUrl, int dwFlags, int dwReserved);

        public static bool ConnectedToInternet() {
            // The flag value 1 asks wininet to force a connection attempt to the given URL; false
            // also comes back when that single host cannot be reached.
            return InternetCheckConnection("http://www.google.com/", 1, 0);
        }

		/// <summary>
		/// Throws a SerializationException on malformed JSON and an ArgumentNullException from
		/// GetBytes when content is null.
		/// </summary>
		public static T Deserialize<T>(this string content) {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(content))) {
                T req = (T)serializer.ReadObject(ms);

                return req;
            }
        }

        public static string Serialize<T>(this T obj) {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            using (MemoryStream ms = new MemoryStream()) {
                serializer.WriteObject(ms, obj);
                // The JSON is written as UTF-8, so decoding with the same encoding round-trips
                // with Deserialize.
                string json = Encoding.UTF8.GetString(ms.ToArray());
                return json;
            }
        }

        /// <summary>
        /// The value is copied only when the source marks it read-only or on the first run, so a
        /// later run keeps the local value of a read-write setting; the read-only flag is then
        /// either taken from the source or cleared.
        /// </summary>
        public static void CopyPropertyFromProvisioning(this object destination, string propertyName, object source, bool firstTime, bool forceReadWrite) {
            if (source.IsReadOnly(propertyName) || firstTime) {
                // copy the initial property to the destination object
                destination.CopyPropertyFromProvisioningImpl(propertyName, source);
            }
            
            // determine if val is readonly
            if (!forceReadWrite) {
                // The flag name comes from GetReadOnlyName, so each copied property needs a
                // matching bool IsReadOnly* property on both objects or reflection yields null and
                // throws.
                destination.CopyPropertyFromProvisioningImpl(GetReadOnlyName(propertyName), source);
            } else {
                destination.ForceFalse(GetReadOnlyName(propertyName));
            }
        }

        public static bool IsReadOnly(this object source, string propertyName) {
            // Throws NullReferenceException if the flag property does not exist and
            // InvalidCastException if it is not a bool.
            object val = source.GetType().GetProperty(GetReadOnlyName(propertyName)).GetValue(source);
            return (bool)val;
        }

        private static string GetReadOnlyName(string propertyName) {
            // Example: "Codec_3" maps to "IsReadOnlyAudioCodec3", "VideoCodec_2" to
            // "IsReadOnlyVideoCodec2", and "Host" to "IsReadOnlyHost".
            if (propertyName.StartsWith("Codec_")) {
                return "IsReadOnlyAudio" + propertyName.Replace("_", "");
            }

            if (propertyName.StartsWith("VideoCodec_")) {
                return "IsReadOnly" + propertyName.Replace("_", "");
            }

            return "IsReadOnly" + propertyName;
        }

        private static void CopyPropertyFromProvisioningImpl(this object destination, string propertyName, object source) {
            // get property from destination
            PropertyInfo destinProp = destination.GetType().GetProperty(propertyName);
            // get value from source
            object value = source.GetType().GetProperty(propertyName).GetValue(source);
            // even though this property is an enum, it is still a string in the object we're copying from
            // (we do this for simplicity so tha the manager doesn't have to have a reference to the same big
            // library with every enum defined that our library references).
            // if our property is an enum, we convert to that enum type a straight copy won't work
            if (destinProp.PropertyType.IsEnum) {
                // The source holds the enum as its name string; Enum.Parse is case-sensitive here
                // and throws on an unknown name or a null value.
                value = Enum.Parse(destinProp.PropertyType, value.ToString());
                destinProp.SetValue(destination, value);
            } else {
                // no conversion needed, copy value straight to destination
                destinProp.SetValue(destination, value);
            }
        }

        private static void ForceFalse(this object destination, string propertyName) {
            destination.GetType().GetProperty(propertyName).SetValue(destination, false);
        }

        public static void CopyPropertyToProvisioning(this object destination, string propertyName, object source, bool forceReadOnly, object oldDestination) {
            // get property from destination
            PropertyInfo destinProp = destination.GetType().GetProperty(propertyName);
            // get source property
            PropertyInfo sourceProp = source.GetType().GetProperty(propertyName);
            // get value from source
            object value = sourceProp.GetValue(source);
            // even though our provisioning property is an enum, the destination property (the 
            // same provisioning property in another app) is a string.
            // if the source property is an enum, we convert to string before copying 
            if (sourceProp.PropertyType.IsEnum) {
                // The enum is sent as its name, the form CopyPropertyFromProvisioningImpl parses
                // back.
                destinProp.SetValue(destination, value.ToString());
            } else {
                // handle special case of readOnly flag
                if (propertyName.StartsWith("IsReadOnly")) {
                    // Precedence for flag properties: forceReadOnly wins, then the value already
                    // held by oldDestination, and only without either is the source value used.
                    if (forceReadOnly) {
                        destinProp.SetValue(destination, true);
                    } else if (oldDestination != null) {
                        destinProp.SetValue(destination, destinProp.GetValue(oldDestination));
                    } else {
                        destinProp.SetValue(destination, value);
                    }
                } else {
                    destinProp.SetValue(destination, value);
                }
            }
        }

        /// <summary>
        /// extension method to get a value from a dictionary or a default value if the key doesn't exist
        /// </summary>
        public static U SafeGet<T, U>(this Dictionary<T, U> dict, T key, U defaultValue) {
            // Uses two lookups; a null key throws ArgumentNullException from ContainsKey.
            if (dict.ContainsKey(key)) {
                return dict[key];
            }
            return defaultValue;
        }
    }
}

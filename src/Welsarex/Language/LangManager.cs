/*
 * Holds one language's UI strings in a static sorted list. Start reads the language code from the
 * product registry key, then load reads a JSON array from an embedded resource and keeps only the
 * entries with that code. GetValue answers lookups and falls back to the caller's default. The
 * registry path comes from Utils.CompanyName and ProductName rather than Start's arguments, so
 * unless Utils.Init runs first, every code lookup gives "en".
 */
namespace Welsarex.Language {
    using Microsoft.Win32;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Welsarex;
    using System.Runtime.Serialization.Json;



    public class LangManager {
        /// <summary>
        /// Shape of each JSON entry in the resource; the serializer matches Code, Key and Value by
        /// property name.
        /// </summary>
        public class LanguageEntry {
            public string Code { get; set; }
            public string Key { get; set; }
            public string Value { get; set; }
        }

        public class LangObject {
            public LangObject(int prop_id, string prop_key, string prop_value) {
                this.Prop_ID = prop_id;
                this.Prop_Key = prop_key;
                this.Prop_Value = prop_value;
            }

            public int Prop_ID { get; set; }

            public string Prop_Key { get; set; }

            public string Prop_Value { get; set; }
        }

        // Resource Code
        private static SortedList<string, string> _languageList = null;
        private static string _langCode = "en";

        /// <summary>
        /// Gives GetValue an empty list before Start runs, so early lookups return their defaults.
        /// </summary>
        static LangManager() {
            _languageList = new SortedList<string, string>();
        }

        private static string _companyName = string.Empty;
        private static string _productName = string.Empty;

        public static void Start(string companyName, string productName) {
            _companyName = companyName;
            _productName = productName;
            _langCode = getLangCode();
            load();
        }

        /// <summary>
        /// An empty or unknown key, or any exception, yields defaultValue.
        /// </summary>
        public static string GetValue(string key, string defaultValue) {
            try {
                if (string.IsNullOrEmpty(key))
                    return defaultValue;
                if (!_languageList.ContainsKey(key))
                    return defaultValue;
                return _languageList[key];
            } catch {
            }
            return defaultValue;
        }

        /// <summary>
        /// Stores the full code, though getLangCode keeps only its first two letters. The strings
        /// aren't reloaded, so lookups keep the old language until load runs again. If the registry
        /// write throws, _langCode is unchanged and the method returns false.
        /// </summary>
        public static bool SetLangCode(string code) { // reg entry
            try {
                if (string.IsNullOrEmpty(code))
                    return false;

                Utils.WhenProductRegKey(regKey => {
                    regKey.SetValue("Language", code);
                });
                _langCode = code;
                return true;
            } catch {
            }
            return false;
        }


        public static IDictionary<string, string> GetLangCodeList() {
            return new Dictionary<string, string>() {
				{ "en", "English"},
				{ "fr", "Français"},
				{ "de", "Deutsch"}
			};
        }

        public static LangObject[] ValueList() {
            return new LangObject[] {
				new LangObject(1, "en", "english"),
				new LangObject(7, "fr", "français"),
				new LangObject(8, "de", "deutsch")
			};
        }

        public static string LangCode {
            get {
                return _langCode;
            }
        }

        /// <summary>
        /// The list is replaced before reading, so if reading fails it stays empty and lookups
        /// return defaults. Codes are compared exactly, so "DE" won't select "de" entries.
        /// </summary>
        private static bool load() {
            try {
                _languageList = new SortedList<string, string>();
                string code = getLangCode();
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Welsarex.Language.Lang.txt")) {
                    var serializer = new DataContractJsonSerializer(typeof(LanguageEntry[]));
                    var items = (LanguageEntry[])serializer.ReadObject(stream);
                    foreach (var item in items) {
                        if (item.Code != code) continue;
                        // When a key repeats, the last entry wins.
                        if (!_languageList.ContainsKey(item.Key)) _languageList.Add(item.Key, "");
                        _languageList[item.Key] = item.Value;
                    }
                }
                return true;
            } catch {
            }
            return false;
        }

        /// <summary>
        /// A stored "de-DE" gives "de". A missing value, one shorter than two characters, or any
        /// registry error gives "en".
        /// </summary>
        private static string getLangCode() {
            string _currentLanguage = "en";

            try {
                Utils.WhenProductRegKey(regKey => {
                    object langItem = regKey.GetValue("Language");
                    if (langItem != null && langItem.ToString().Length >= 2) {
                        _currentLanguage = langItem.ToString().Substring(0, 2);
                    }
                });
            } catch { }

            return _currentLanguage;
        }
    }


}

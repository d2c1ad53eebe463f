/*
 * Checks LangManager against the product's registry key. The constructor calls Utils.Init with the
 * test names because the registry helpers need a company and a product name. Start loads the code
 * stored there, and SetLangCode writes that code. Every offered language must define the listed
 * keys with the same placeholders as English.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Welsarex.Language;
using Xunit;

namespace Welsarex.Tests
{
    public class LangManagerTests
    {
        /// <summary>
        /// The keys whose presence and placeholders are checked in every offered language.
        /// </summary>
        private static readonly string[] Keys = { "BUTTON_SAVE", "BUTTON_CANCEL", "LABEL_CLOSE", "LABEL_USE", "LABEL_NEW_DEVICE_TITLE", "LABEL_NEW_DEVICE", "LABEL_NEW_DEVICE_IN_USE" };

        public LangManagerTests()
        {
            Utils.Init("WelsarexTests", "LibraryTests");
        }

        /// <summary>
        /// Reads the Language value under the product key, giving null if it is missing or not a
        /// string.
        /// </summary>
        private static string StoredLanguage()
        {
            string stored = null;
            Utils.WithProductRegKey(key => stored = key.GetValue("Language") as string);
            return stored;
        }

        [Fact]
        public void Start_loads_the_language_stored_for_the_product()
        {
            Utils.WhenProductRegKey(key => key.SetValue("Language", "fr-CA"));

            LangManager.Start(Utils.CompanyName, Utils.ProductName);

            // The stored code fr-CA gives LangCode fr, so only the part before the hyphen is used.
            Assert.Equal("fr", LangManager.LangCode);
            Assert.Equal("Enregistrer", LangManager.GetValue("BUTTON_SAVE", "Save"));
            Assert.Equal("fallback", LangManager.GetValue("NO_SUCH_KEY", "fallback"));
            // Both a key that is not present and a null key return the fallback.
            Assert.Equal("fallback", LangManager.GetValue(null, "fallback"));
        }

        [Fact]
        public void SetLangCode_stores_a_code_and_refuses_an_empty_one()
        {
            Assert.True(LangManager.SetLangCode("de"));
            Assert.Equal("de", StoredLanguage());

            Assert.False(LangManager.SetLangCode(""));
            Assert.Equal("de", StoredLanguage());
            // A refused empty code leaves both the stored value and the current LangCode at de.
            Assert.Equal("de", LangManager.LangCode);
        }

        [Fact]
        public void Every_offered_language_has_each_key_with_the_english_slots()
        {
            // Matches single-digit placeholders such as {0}. slotsOf joins them in order, so a
            // translation must keep the placeholders in English order, not just the same set.
            var slots = new Regex(@"\{\d\}");
            System.Func<string, string> slotsOf = text => string.Join(",", slots.Matches(text).Cast<Match>().Select(m => m.Value));
            LangManager.SetLangCode("en");
            LangManager.Start(Utils.CompanyName, Utils.ProductName);
            var english = new string[Keys.Length];
            for (int i = 0; i < Keys.Length; i++)
                english[i] = slotsOf(LangManager.GetValue(Keys[i], null));

            // Each code GetLangCodeList offers is stored and then started, because Start loads
            // whatever code is stored.
            foreach (string code in LangManager.GetLangCodeList().Keys)
            {
                LangManager.SetLangCode(code);
                LangManager.Start(Utils.CompanyName, Utils.ProductName);
                for (int i = 0; i < Keys.Length; i++)
                {
                    string value = LangManager.GetValue(Keys[i], null);
                    // The fallback is null, so a key missing from a language shows up here as
                    // null.
                    Assert.False(string.IsNullOrEmpty(value), code + " " + Keys[i]);
                    Assert.Equal(english[i], slotsOf(value));
                }
            }
        }
    }
}

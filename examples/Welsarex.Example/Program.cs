/*
 * Runs the library's main parts once, in order, and prints each result. It registers the names,
 * then chooses and loads a language. A dial-plan rule rewrites the phone number, an account is
 * saved to a temporary folder and loaded back, and a pop-up message is raised to a console
 * listener. Utils.Init has to run first because LangManager.Start is passed its company and
 * product names. SetLangCode comes before Start so that Start loads the chosen code.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Interfaces;
using Welsarex.DataStructures;
using Welsarex.Language;
using Welsarex.PopUp;
using Welsarex.Settings;

namespace Welsarex.Example
{
    /// <summary>
    /// A settings file as the host program keeps one: a user name and an encrypted password.
    /// </summary>
    public class AccountSettings : XmlHelper
    {
        public string UserName { get; set; }

        [AttrCrypted(IsCrypted = true)]
        public string Password { get; set; }
    }

    /// <summary>
    /// Uses the library as the host program does. Arguments: a phone number, then a language code.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // With no arguments, a ten-digit national number and English are used, so the example
            // runs unchanged.
            string number = args.Length > 0 ? args[0] : "0791234567";
            string language = args.Length > 1 ? args[1] : "en";

            Utils.Init("Welsarex", "Example");
            Properties.CompanyName = Utils.CompanyName;
            Console.WriteLine("Product: " + Utils.CompanyName + " " + Utils.ProductName);

            LangManager.SetLangCode(language);
            LangManager.Start(Utils.CompanyName, Utils.ProductName);
            Console.WriteLine("Language " + LangManager.LangCode + ", BUTTON_SAVE: " + LangManager.GetValue("BUTTON_SAVE", "Save"));

            // For 0791234567 the number has ten characters and starts with the literal 0, so the
            // rule matches. Apply then removes the 0 and puts +41 in front, giving +41791234567.
            var rule = new DialPlanRule { Name = "International", IsActive = true, Match = "0xxxxxxxxx", Remove = "0", Add = "+41" };
            Console.WriteLine("Rule " + rule.Match + " matches " + number + ": " + rule.Matches(number));
            string dialled = rule.Apply(number);
            Console.WriteLine("Apply gives: " + dialled);

            XmlHelper.SettingsFolderPath = Path.Combine(Path.GetTempPath(), "Welsarex.Example");
            // SubGroupName picks the settings file under SettingsFolderPath; the instance that
            // loads below uses the same name so it reads this file back.
            var settings = new AccountSettings { SubGroupName = "alice", UserName = "alice", Password = "secret" };
            settings.Save(false);
            // The Password element is read straight from the saved XML, so the printed value is
            // the stored, encrypted form rather than the property's plain text.
            Console.WriteLine("Saved " + settings.GetSettingsFileName() + ", password stored as " + XDocument.Load(settings.GetSettingsFileName()).Root.Element("Password").Value);

            var loaded = new AccountSettings { SubGroupName = "alice" };
            var preLoaded = new ManualResetEvent(false);
            // The properties are read only after OnPreLoaded has set this handle, so the printed
            // values are the loaded ones.
            loaded.OnPreLoaded += (sender, isCancel) => preLoaded.Set();
            loaded.Load(false);
            preLoaded.WaitOne();
            Console.WriteLine("Loaded back: user " + loaded.UserName + ", password " + loaded.Password);

            // The listener is attached before AddMessage, because the event is raised during that
            // call.
            Msg_Helper.OnPopUpMessageAdd += (sender, e) =>
                Console.WriteLine("Pop-up " + e.Id + ": " + e.Title + ": " + e.Message + " [" + string.Join(", ", e.Verbs.Select(v => v.Name)) + "]");
            // No verbs are passed, so the listener receives a single Close verb.
            Msg_Helper.AddMessage(PopupMessageType.Alert, LangManager.GetValue("LABEL_NEW_DEVICE_TITLE", "New Device"), "Dialling " + dialled, null, null);
        }
    }
}

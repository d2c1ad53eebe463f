/*
 * Represents a bindable dial-plan rule: each serialized setter raises PropertyChanged, and Matches
 * and Apply use Match, Remove and Add to test a number and rewrite it.
 */
namespace Welsarex.DataStructures {

    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Language;
    using System;


    [DataContract]
    public class DialPlanRule : INotifyPropertyChanged {
        [DataMember]
        public bool IsActive {
            get { return isActive; }
            set {
                isActive = value;
                OnChange("IsActive");
            }
        }

        [DataMember]
        public string Name {
            get { return name; }
            set {
                name = value;
                OnChange("Name");
            }
        }

        [DataMember]
        public string Match {
            get { return match; }
            set {
                match = value;
                OnChange("Match");
            }
        }

        [DataMember]
        public string Remove {
            get { return remove; }
            set {
                remove = value;
                OnChange("Remove");
            }
        }

        [DataMember]
        public string Add {
            get { return add; }
            set {
                add = value;
                OnChange("Add");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so a handler removed on another thread between
        /// the null check and the call cannot cause a null invocation.
        /// </summary>
        private void OnChange(string propertyName) {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private bool isActive;
        private string name;
        private string match;
        private string remove;
        private string add;

        /// <summary>
        /// Trims and lowercases Match, then strips every x to get a prefix. If the pattern has an
        /// x, the number's length must equal the trimmed pattern's length. For Match "9xxxx" the
        /// prefix is "9", so "91234" matches and "9123" fails on length. A pattern of only x's
        /// gives an empty prefix and never matches.
        /// </summary>
        public bool Matches(string modNumber) {
            string test = this.Match.Trim().ToLower().Replace("x", "");

            if (test.Length == 0) {
                return false;
            }
            if (this.Match.Trim().ToLower().Contains("x") && modNumber.Length != this.Match.Trim().Length) {
                return false;
            }
            return modNumber.ToLower().StartsWith(test);
        }


        /// <summary>
        /// First strips the Remove prefix, compared case-insensitively. Then, if Add contains both
        /// an x and a space, Add is used as a mask and a space is inserted into the number at each
        /// whitespace position in it; otherwise Add is prepended. With Remove "0" and Add "xxx
        /// xxxx", "05551234" becomes "5551234" and then "555 1234".
        /// </summary>
        public string Apply(string modNumber) {
            string remove = this.Remove.Trim().ToLower();
            string add = this.Add.Trim();

            if (remove.Length > 0 && modNumber.ToLower().StartsWith(remove)) {
                modNumber = modNumber.Substring(remove.Length);
            }

            if (add.Length > 0) {
                if (add.ToLower().Contains("x") && add.Contains(" ")) {

                    int i = 0;
                    foreach (Char c in add.ToCharArray()) {
                        // Positions count through the mask, which already includes earlier spaces,
                        // so later insertions line up. A mask position beyond the number's end
                        // inserts nothing.
                        if (char.IsWhiteSpace(c) && i <= modNumber.Length) {
                            modNumber = modNumber.Substring(0, i) + " " + modNumber.Substring(i);
                        }
                        i++;
                    }

                }
                else {
                    modNumber = add + modNumber;
                }
            }

            return modNumber;
        }
    }
}

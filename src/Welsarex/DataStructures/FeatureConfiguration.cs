/*
 * Describes a feature as pure data: a description, notify, enable and disable codes as strings,
 * parameters with prompt, label, password flag and Kind, and a list of agent features.
 */
namespace Welsarex.DataStructures {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [DataContract]
    public class FeatureConfiguration {

        [DataContract]
        public class Parameter {
            [DataMember]
            public string Code { get; set; }
            [DataMember]
            public string Prompt { get; set; }
            [DataMember]
            public string Label { get; set; }
            [DataMember]
            public bool IsPassword { get; set; }
            [DataMember]
            public Kind Kind { get; set; }
        }
        /// <summary>
        /// DataContractJsonSerializer writes enums as numbers (Enable 0, Disable 1), so reordering
        /// these members changes what stored data means.
        /// </summary>
        public enum Kind {
            Enable,
            Disable
        }
        [DataContract]
        public class AgentFeature {
            [DataMember]
            public string Description { get; set; }
            [DataMember]
            public string Code { get; set; }
            [DataMember]
            public string NotificationCode { get; set; }
        }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string NotifyCode { get; set; }
        [DataMember]
        public string EnableCode { get; set; }
        [DataMember]
        public string DisableCode { get; set; }
        [DataMember]
        public Parameter[] Parameters { get; set; }
        [DataMember]
        public AgentFeature[] AgentFeatures { get; set; }
    }
}

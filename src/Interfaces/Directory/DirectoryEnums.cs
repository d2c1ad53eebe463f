namespace Interfaces.Directory {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum CallingPresentationNumberSource {
        
        [System.Xml.Serialization.XmlEnumAttribute("Configurable CLID")]
        ConfigurableCLID,
        
        DNIS,
        
        Emergency,
        
        Group,
        
        [System.Xml.Serialization.XmlEnumAttribute("Trunk Group")]
        TrunkGroup,
        
        User,
        
        Department,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum ConnectedNumberSource {
        
        [System.Xml.Serialization.XmlEnumAttribute("Configurable CLID")]
        ConfigurableCLID,
        
        Group,
        
        User,
        
        Department,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum AccessDeviceLevel {
        
        System,
        
        [System.Xml.Serialization.XmlEnumAttribute("Service Provider")]
        ServiceProvider,
        
        Group,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum PresentationIndicator {
        
        Anonymous,
        
        [System.Xml.Serialization.XmlEnumAttribute("Anonymous Name")]
        AnonymousName,
        
        [System.Xml.Serialization.XmlEnumAttribute("Anonymous URI")]
        AnonymousURI,
        
        [System.Xml.Serialization.XmlEnumAttribute("Anonymous Unavailable")]
        AnonymousUnavailable,
        
        Public,
        
        Unavailable,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum RedirectingPresentationIndicator {
        
        Anonymous,
        
        [System.Xml.Serialization.XmlEnumAttribute("Anonymous Name")]
        AnonymousName,
        
        [System.Xml.Serialization.XmlEnumAttribute("Anonymous URI")]
        AnonymousURI,
        
        Public,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum ServiceInvocationBasicCallType {
        
        Group,
        
        Enterprise,
        
        Network,
        
        [System.Xml.Serialization.XmlEnumAttribute("Network URL")]
        NetworkURL,
        
        Repair,
        
        Emergency,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum BasicCallType {
        
        Group,
        
        Enterprise,
        
        Network,
        
        [System.Xml.Serialization.XmlEnumAttribute("Network URL")]
        NetworkURL,
        
        Repair,
        
        Emergency,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum NetworkType {
        
        Private,
        
        Public,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum EnhancedCallLogsSubscriberType {
        
        [System.Xml.Serialization.XmlEnumAttribute("Auto Attendant")]
        AutoAttendant,
        
        [System.Xml.Serialization.XmlEnumAttribute("BroadWorks Anywhere Portal")]
        BroadWorksAnywherePortal,
        
        [System.Xml.Serialization.XmlEnumAttribute("Call Center")]
        CallCenter,
        
        [System.Xml.Serialization.XmlEnumAttribute("Hunt Group")]
        HuntGroup,
        
        [System.Xml.Serialization.XmlEnumAttribute("Route Point")]
        RoutePoint,
        
        [System.Xml.Serialization.XmlEnumAttribute("Find-me/Follow-me")]
        FindmeFollowme,
        
        User,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum CallCategory {
        
        Local,
        
        National,
        
        Interlata,
        
        Intralata,
        
        International,
        
        Private,
        
        Emergency,
        
        Other,
    }
}

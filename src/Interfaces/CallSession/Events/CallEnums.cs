namespace Interfaces.CallSession.Events {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum DistinctiveRing {
        
        [System.Xml.Serialization.XmlEnumAttribute("Bellcore-dr2")]
        Bellcoredr2,
        
        [System.Xml.Serialization.XmlEnumAttribute("Bellcore-dr3")]
        Bellcoredr3,
        
        [System.Xml.Serialization.XmlEnumAttribute("Bellcore-dr4")]
        Bellcoredr4,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum AgentEscalation {
        
        Normal,
        
        Emergency,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum InternalReleaseCause {
        
        Busy,
        
        Forbidden,
        
        [System.Xml.Serialization.XmlEnumAttribute("Routing Failure")]
        RoutingFailure,
        
        [System.Xml.Serialization.XmlEnumAttribute("Global Failure")]
        GlobalFailure,
        
        [System.Xml.Serialization.XmlEnumAttribute("Request Failure")]
        RequestFailure,
        
        [System.Xml.Serialization.XmlEnumAttribute("Server Failure")]
        ServerFailure,
        
        [System.Xml.Serialization.XmlEnumAttribute("Translation Failure")]
        TranslationFailure,
        
        [System.Xml.Serialization.XmlEnumAttribute("Temporarily Unavailable")]
        TemporarilyUnavailable,
        
        [System.Xml.Serialization.XmlEnumAttribute("User Not Found")]
        UserNotFound,
        
        [System.Xml.Serialization.XmlEnumAttribute("Request Timeout")]
        RequestTimeout,
        
        [System.Xml.Serialization.XmlEnumAttribute("Dial Tone Timeout")]
        DialToneTimeout,
        
        [System.Xml.Serialization.XmlEnumAttribute("Insufficient Credits")]
        InsufficientCredits,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum CallType {
        
        Group,
        
        Enterprise,
        
        Network,
        
        Emergency,
        
        Repair,
        
        [System.Xml.Serialization.XmlEnumAttribute("City-Wide Centrex")]
        CityWideCentrex,
        
        [System.Xml.Serialization.XmlEnumAttribute("Private Dial Plan")]
        PrivateDialPlan,
        
        Unknown,
        
        Error,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum CallState {
        
        Alerting,
        
        Active,
        
        Held,
        
        [System.Xml.Serialization.XmlEnumAttribute("Remote Held")]
        RemoteHeld,
        
        Detached,
        
        Released,
        
        Idle,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum Personality {
        
        Originator,
        
        Terminator,
        
        [System.Xml.Serialization.XmlEnumAttribute("Click-to-Dial")]
        ClicktoDial,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum RedirectReason {
        
        [System.Xml.Serialization.XmlEnumAttribute("user-busy")]
        userbusy,
        
        [System.Xml.Serialization.XmlEnumAttribute("no-answer")]
        noanswer,
        
        unavailable,
        
        unconditional,
        
        [System.Xml.Serialization.XmlEnumAttribute("time-of-day")]
        timeofday,
        
        [System.Xml.Serialization.XmlEnumAttribute("do-not-disturb")]
        donotdisturb,
        
        deflection,
        
        [System.Xml.Serialization.XmlEnumAttribute("follow-me")]
        followme,
        
        [System.Xml.Serialization.XmlEnumAttribute("out-of-service")]
        outofservice,
        
        away,
        
        transfer,
        
        voicemail,
        
        [System.Xml.Serialization.XmlEnumAttribute("hunt-group")]
        huntgroup,
        
        [System.Xml.Serialization.XmlEnumAttribute("call-center")]
        callcenter,
        
        [System.Xml.Serialization.XmlEnumAttribute("route-point")]
        routepoint,
        
        unknown,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum ConferenceState {
        
        Active,
        
        Held,
        
        Released,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum ReleasingParty {
        
        localRelease,
        
        remoteRelease,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum RecallType {
        
        [System.Xml.Serialization.XmlEnumAttribute("Busy Camp On Callback")]
        BusyCampOnCallback,
        
        [System.Xml.Serialization.XmlEnumAttribute("Call Transfer Recall")]
        CallTransferRecall,
        
        [System.Xml.Serialization.XmlEnumAttribute("Call Park Recall")]
        CallParkRecall,
        
        [System.Xml.Serialization.XmlEnumAttribute("Automatic Hold/Retrieve Recall")]
        AutomaticHoldRetrieveRecall,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schema.broadsoft.com/xsi")]
    public enum ConferenceType {
        
        [System.Xml.Serialization.XmlEnumAttribute("Barge-In")]
        BargeIn,
        
        [System.Xml.Serialization.XmlEnumAttribute("Silently Monitored")]
        SilentlyMonitored,
    }
}

namespace opc_net.opcService {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public enum serverState {
        
        /// <remarks/>
        running,
        
        /// <remarks/>
        failed,
        
        /// <remarks/>
        noConfig,
        
        /// <remarks/>
        suspended,
        
        /// <remarks/>
        test,
        
        /// <remarks/>
        commFault,
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public enum browseFilter {
        
        /// <remarks/>
        all,
        
        /// <remarks/>
        branch,
        
        /// <remarks/>
        item,
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public enum qualityBits {
        
        /// <remarks/>
        bad,
        
        /// <remarks/>
        badConfigurationError,
        
        /// <remarks/>
        badNotConnected,
        
        /// <remarks/>
        badDeviceFailure,
        
        /// <remarks/>
        badSensorFailure,
        
        /// <remarks/>
        badLastKnownValue,
        
        /// <remarks/>
        badCommFailure,
        
        /// <remarks/>
        badOutOfService,
        
        /// <remarks/>
        badWaitingForInitialData,
        
        /// <remarks/>
        uncertain,
        
        /// <remarks/>
        uncertainLastUsableValue,
        
        /// <remarks/>
        uncertainSensorNotAccurate,
        
        /// <remarks/>
        uncertainEUExceeded,
        
        /// <remarks/>
        uncertainSubNormal,
        
        /// <remarks/>
        good,
        
        /// <remarks/>
        goodLocalOverride,
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public enum limitBits {
        
        /// <remarks/>
        none,
        
        /// <remarks/>
        low,
        
        /// <remarks/>
        high,
        
        /// <remarks/>
        constant,
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public enum interfaceVersion {
        
        /// <remarks/>
        XML_DA_Version_1_0,
    }
}

using System.Xml.Serialization;
using System;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.Xml;

namespace opc_net.opcService
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class ServerStatus
    {
        public string StatusInfo;

        public string VendorInfo;

        [System.Xml.Serialization.XmlElementAttribute("SupportedLocaleIDs")]
        public string[] SupportedLocaleIDs;

        [System.Xml.Serialization.XmlElementAttribute("SupportedInterfaceVersions")]
        public interfaceVersion[] SupportedInterfaceVersions;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime StartTime;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductVersion;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class RequestOptions
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime RequestDeadline;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RequestDeadlineSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ClientRequestHandle;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LocaleID;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ReturnErrorText = true;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ReturnDiagnosticInfo = false;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ReturnItemTime = false;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ReturnItemPath = false;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ReturnItemName = false;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class ReadRequestItemList
    {
        [System.Xml.Serialization.XmlElementAttribute("Items")]
        public ReadRequestItem[] Items;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ItemPath;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Xml.XmlQualifiedName ReqType;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaxAge;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxAgeSpecified;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class ReadRequestItem
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ItemPath;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Xml.XmlQualifiedName ReqType;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ItemName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ClientItemHandle;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaxAge;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxAgeSpecified;
    }
}

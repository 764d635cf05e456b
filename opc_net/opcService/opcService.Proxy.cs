/*
 * Defines the data classes that XmlSerializer maps to and from OPC XML-DA 1.0 messages, all in
 * that service's XML namespace. Request types describe what to read, write, subscribe to or query,
 * and reply types carry item values, errors and properties back. Public fields become child
 * elements unless they are marked as attributes. Arrays marked XmlElement("Items") appear as
 * repeated sibling elements without a wrapper. A bool field named XSpecified, excluded from the
 * XML itself, decides whether the value-type field X is written, and it is set when X is read.
 */
using System.Xml.Serialization;
using System;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.Xml;

namespace opc_net.opcService
{
    /// <summary>
    /// Describes the server's status reply; StartTime and ProductVersion are attributes and the
    /// rest are child elements.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class ServerStatus
    {
        public string StatusInfo;

        public string VendorInfo;

        /// <summary>
        /// Each locale id becomes its own SupportedLocaleIDs element, for example two ids give two
        /// sibling elements.
        /// </summary>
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

        /// <summary>
        /// Must be set to true for RequestDeadline to be written; left false, the attribute is
        /// omitted.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RequestDeadlineSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ClientRequestHandle;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LocaleID;

        /// <summary>
        /// Because the default matches the initializer, the attribute is written only when the
        /// value differs, for example ReturnErrorText="false". The same applies to the
        /// false-defaulted flags below.
        /// </summary>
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

        /// <summary>
        /// Written as a qualified name attribute; a null value leaves it out.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Xml.XmlQualifiedName ReqType;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaxAge;

        /// <summary>
        /// Controls whether MaxAge is written, since 0 is also a valid age.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxAgeSpecified;
    }

    /// <summary>
    /// Carries the same path, type and age attributes as the list, but for a single item.
    /// </summary>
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

    /// <summary>
    /// Has no members, so an instance carries only its element name and namespace.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class ReplyBase
    {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class OPCError
    {
        public string Text;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class ItemIdentifier
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ItemPath;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ItemName;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class OPCQuality
    {
        /// <summary>
        /// Omitted from the XML while it equals good.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(qualityBits.good)]
        public qualityBits QualityField = qualityBits.good;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class ItemValue
    {
        /// <summary>
        /// Typed as object, so the serializer records the concrete type with xsi:type so the value
        /// can be read back.
        /// </summary>
        public object Value;

        public OPCQuality Quality;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ItemPath;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ItemName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ClientItemHandle;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime Timestamp;

        /// <summary>
        /// Set to true so that Timestamp is sent; otherwise the attribute is left out.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimestampSpecified;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class ReplyItemList
    {
        [System.Xml.Serialization.XmlElementAttribute("Items")]
        public ItemValue[] Items;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class WriteRequestItemList
    {
        /// <summary>
        /// Reuses ItemValue, so each written item carries its value, quality and identity.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Items")]
        public ItemValue[] Items;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class SubscribeRequestItemList
    {
        [System.Xml.Serialization.XmlElementAttribute("Items")]
        public SubscribeRequestItem[] Items;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ItemPath;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float Deadband;

        /// <summary>
        /// Each numeric or boolean option below has its own Specified flag, so an unset option is
        /// omitted rather than sent as 0 or false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeadbandSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RequestedSamplingRate;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RequestedSamplingRateSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EnableBuffering;

        /// <summary>
        /// Needed because an explicit false is distinct from not sending EnableBuffering at all.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnableBufferingSpecified;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class SubscribeRequestItem
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ItemName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ClientItemHandle;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class SubscribeReplyItemList
    {
        [System.Xml.Serialization.XmlElementAttribute("Items")]
        public SubscribeItemValue[] Items;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class SubscribeItemValue
    {
        /// <summary>
        /// Holds one ItemValue as a nested child element.
        /// </summary>
        public ItemValue ItemValue;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class SubscribePolledRefreshReplyItemList
    {
        [System.Xml.Serialization.XmlElementAttribute("Items")]
        public ItemValue[] Items;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class PropertyReplyList
    {
        /// <summary>
        /// Each property becomes a repeated Properties element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Properties")]
        public ItemProperty[] Properties;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class ItemProperty
    {
        /// <summary>
        /// Also typed as object, and serialized with its runtime type the same way as
        /// ItemValue.Value.
        /// </summary>
        public object Value;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ItemName;
    }
}

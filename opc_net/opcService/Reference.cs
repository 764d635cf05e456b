/*
 * Declares the XML-serializable enums and a SOAP client proxy for the OPC XML-DA operations Read,
 * Write, Subscribe, SubscriptionPolledRefresh, SubscriptionCancel and GetProperties. The proxy
 * derives from SoapHttpClientProtocol and posts to the endpoint in its inherited Url property.
 * Each method puts its inputs into an object array in parameter order and calls Invoke with the
 * operation name. It then unpacks the returned array, where element 0 is the declared return value
 * and the following elements fill the out or ref parameters in declaration order. Subscribe yields
 * a server subscription handle, which SubscriptionPolledRefresh and SubscriptionCancel take back
 * as input, so a subscription is created, then polled, then cancelled.
 */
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

    /// <remarks/>
    [System.Web.Services.WebServiceBindingAttribute(Name="Service", Namespace="http://opcfoundation.org/webservices/XMLDA/1.0/")]
    public class OPC_XML_DA_WrapperService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opcfoundation.org/webservices/XMLDA/1.0/Read", RequestNamespace="http://opcfoundation.org/webservices/XMLDA/1.0/", ResponseNamespace="http://opcfoundation.org/webservices/XMLDA/1.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ReadResult")]
        public ReplyBase Read(RequestOptions Options, ReadRequestItemList ItemList, out ReplyItemList RItemList, [System.Xml.Serialization.XmlElementAttribute("Errors")] out OPCError[] Errors) {
            // Invoke serializes Options and ItemList as a wrapped, literal SOAP body under the
            // Read action. The result array follows the response parts in order: ReadResult,
            // RItemList, Errors.
            object[] results = this.Invoke("Read", new object[] {
                        Options,
                        ItemList});
            // Only the indices matter, not the order of these assignments. Index 0 is always the
            // return value, even though it is read last here.
            RItemList = ((ReplyItemList)(results[1]));
            // Errors is a separate response part from RItemList. A caller that wants per-item
            // failures has to inspect this array as well as the reply list.
            Errors = ((OPCError[])(results[2]));
            return ((ReplyBase)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opcfoundation.org/webservices/XMLDA/1.0/Write", RequestNamespace="http://opcfoundation.org/webservices/XMLDA/1.0/", ResponseNamespace="http://opcfoundation.org/webservices/XMLDA/1.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("WriteResult")]
        public ReplyBase Write(RequestOptions Options, WriteRequestItemList ItemList, [System.Xml.Serialization.XmlAttributeAttribute()] bool ReturnValuesOnReply, out ReplyItemList RItemList, [System.Xml.Serialization.XmlElementAttribute("Errors")] out OPCError[] Errors) {
            // ReturnValuesOnReply carries XmlAttributeAttribute, so it goes out as an attribute of
            // the Write request element, while Options and ItemList go out as child elements.
            object[] results = this.Invoke("Write", new object[] {
                        Options,
                        ItemList,
                        ReturnValuesOnReply});
            // The Write response has the same three-part layout as Read, so the same indices 0 to
            // 2 apply.
            RItemList = ((ReplyItemList)(results[1]));
            Errors = ((OPCError[])(results[2]));
            return ((ReplyBase)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opcfoundation.org/webservices/XMLDA/1.0/Subscribe", RequestNamespace="http://opcfoundation.org/webservices/XMLDA/1.0/", ResponseNamespace="http://opcfoundation.org/webservices/XMLDA/1.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SubscribeResult")]
        public ReplyBase Subscribe(RequestOptions Options, SubscribeRequestItemList ItemList, [System.Xml.Serialization.XmlAttributeAttribute()] bool ReturnValuesOnReply, [System.Xml.Serialization.XmlAttributeAttribute()] int SubscriptionPingRate, out SubscribeReplyItemList RItemList, [System.Xml.Serialization.XmlElementAttribute("Errors")] out OPCError[] Errors, [System.Xml.Serialization.XmlAttributeAttribute()] out string ServerSubHandle) {
            // SubscriptionPingRate and ReturnValuesOnReply travel as attributes. The ping rate is
            // an int in whatever unit the server defines, and the value is passed through
            // unchanged.
            object[] results = this.Invoke("Subscribe", new object[] {
                        Options,
                        ItemList,
                        ReturnValuesOnReply,
                        SubscriptionPingRate});
            // The Subscribe response has four parts. Index 1 is a SubscribeReplyItemList rather
            // than the plain ReplyItemList used by Read and Write.
            RItemList = ((SubscribeReplyItemList)(results[1]));
            Errors = ((OPCError[])(results[2]));
            // Index 3 is the server-assigned handle that later SubscriptionPolledRefresh and
            // SubscriptionCancel calls must send back. It arrives as an attribute on the response
            // element.
            ServerSubHandle = ((string)(results[3]));
            return ((ReplyBase)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opcfoundation.org/webservices/XMLDA/1.0/SubscriptionPolledRefresh", RequestNamespace="http://opcfoundation.org/webservices/XMLDA/1.0/", ResponseNamespace="http://opcfoundation.org/webservices/XMLDA/1.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SubscriptionPolledRefreshResult")]
        public ReplyBase SubscriptionPolledRefresh(RequestOptions Options, [System.Xml.Serialization.XmlElementAttribute("ServerSubHandles")] string[] ServerSubHandles, [System.Xml.Serialization.XmlAttributeAttribute()] System.DateTime HoldTime, [System.Xml.Serialization.XmlIgnoreAttribute()] bool HoldTimeSpecified, [System.Xml.Serialization.XmlAttributeAttribute()] int WaitTime, [System.Xml.Serialization.XmlAttributeAttribute()] bool ReturnAllItems, [System.Xml.Serialization.XmlElementAttribute("InvalidServerSubHandles")] out string[] InvalidServerSubHandles, [System.Xml.Serialization.XmlElementAttribute("RItemList")] out SubscribePolledRefreshReplyItemList[] RItemList, [System.Xml.Serialization.XmlElementAttribute("Errors")] out OPCError[] Errors, [System.Xml.Serialization.XmlAttributeAttribute()] out bool DataBufferOverflow) {
            // HoldTimeSpecified is marked XmlIgnore, so it never appears as its own node. Under
            // the XmlSerializer Specified pattern it decides whether HoldTime is emitted at all.
            // For example, HoldTime = DateTime.MinValue with HoldTimeSpecified = false sends no
            // HoldTime attribute. ServerSubHandles is an array, so each handle becomes its own
            // ServerSubHandles element.
            object[] results = this.Invoke("SubscriptionPolledRefresh", new object[] {
                        Options,
                        ServerSubHandles,
                        HoldTime,
                        HoldTimeSpecified,
                        WaitTime,
                        ReturnAllItems});
            // The poll response has five parts. Index 1 holds the subscription handles the server
            // did not accept, which lets a caller tell a bad handle apart from a valid
            // subscription that has no changes.
            InvalidServerSubHandles = ((string[])(results[1]));
            // RItemList is an array of reply lists here, not the single list returned by Read and
            // Write, so callers index into it before reaching the items.
            RItemList = ((SubscribePolledRefreshReplyItemList[])(results[2]));
            Errors = ((OPCError[])(results[3]));
            // DataBufferOverflow is a bool, so element 4 is unboxed to a value type rather than
            // cast to a reference type like the other parts.
            DataBufferOverflow = ((bool)(results[4]));
            return ((ReplyBase)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opcfoundation.org/webservices/XMLDA/1.0/SubscriptionCancel", RequestNamespace="http://opcfoundation.org/webservices/XMLDA/1.0/", ResponseNamespace="http://opcfoundation.org/webservices/XMLDA/1.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SubscriptionCancel([System.Xml.Serialization.XmlAttributeAttribute()] string ServerSubHandle, [System.Xml.Serialization.XmlAttributeAttribute()] ref string ClientRequestHandle) {
            // SubscriptionCancel returns void, so the response has a single part. ServerSubHandle
            // and ClientRequestHandle are both sent as attributes.
            object[] results = this.Invoke("SubscriptionCancel", new object[] {
                        ServerSubHandle,
                        ClientRequestHandle});
            // Because ClientRequestHandle is passed by ref, the value echoed in the response
            // overwrites the caller's variable, and the only result element is at index 0.
            ClientRequestHandle = ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://opcfoundation.org/webservices/XMLDA/1.0/GetProperties", RequestNamespace="http://opcfoundation.org/webservices/XMLDA/1.0/", ResponseNamespace="http://opcfoundation.org/webservices/XMLDA/1.0/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("GetPropertiesResult")]
        public ReplyBase GetProperties([System.Xml.Serialization.XmlElementAttribute("ItemIDs")] ItemIdentifier[] ItemIDs, [System.Xml.Serialization.XmlElementAttribute("PropertyNames")] System.Xml.XmlQualifiedName[] PropertyNames, [System.Xml.Serialization.XmlAttributeAttribute()] string LocaleID, [System.Xml.Serialization.XmlAttributeAttribute()] string ClientRequestHandle, [System.Xml.Serialization.XmlAttributeAttribute()] string ItemPath, [System.Xml.Serialization.XmlAttributeAttribute()] bool ReturnAllProperties, [System.Xml.Serialization.XmlAttributeAttribute()] bool ReturnPropertyValues, [System.Xml.Serialization.XmlAttributeAttribute()] bool ReturnErrorText, [System.Xml.Serialization.XmlElementAttribute("PropertyLists")] out PropertyReplyList[] PropertyLists, [System.Xml.Serialization.XmlElementAttribute("Errors")] out OPCError[] Errors) {
            // GetProperties takes no RequestOptions. The locale, client handle and ReturnErrorText
            // flag are sent as separate attributes, and each ItemIdentifier and XmlQualifiedName
            // becomes its own repeated element.
            object[] results = this.Invoke("GetProperties", new object[] {
                        ItemIDs,
                        PropertyNames,
                        LocaleID,
                        ClientRequestHandle,
                        ItemPath,
                        ReturnAllProperties,
                        ReturnPropertyValues,
                        ReturnErrorText});
            // PropertyLists is an array of PropertyReplyList, and its order follows the server's
            // response.
            PropertyLists = ((PropertyReplyList[])(results[1]));
            Errors = ((OPCError[])(results[2]));
            // As in the other operations, the ReplyBase at index 0 carries the envelope-level
            // reply, while failures are reported through the Errors array at index 2.
            return ((ReplyBase)(results[0]));
        }
    }
}

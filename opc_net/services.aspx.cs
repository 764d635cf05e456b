using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Security;
using opc_net.opcService;

namespace opc_net
{
	/// <summary>
	/// Summary description for services.
	/// </summary>
	public class services : System.Web.UI.Page
	{

		// ********** class variables *********
		protected OPC_XML_DA_WrapperService opcServer = new OPC_XML_DA_WrapperService();
		protected opcService.ReplyBase reply = null;
		protected opcService.OPCError[] errors = null;
		protected opcService.RequestOptions reqOpt = new opcService.RequestOptions();

		protected string queryID = null;
		protected string responseData = null;

		protected struct Configuration {
			public string xml;
			public string url;
			public ArrayList items;
			public ArrayList description;
		}
		protected Configuration settings = new Configuration();


		// ********** handling OPC SOAP calls *********

		protected void SetRequestOptions() {
			reqOpt.LocaleID = "en";							// sample localeID
			reqOpt.ClientRequestHandle = null;				// null means not supported
			reqOpt.RequestDeadline = System.DateTime.MaxValue;
															// restrict RequestDeadline to infinity
			reqOpt.RequestDeadlineSpecified = false;		// timestamp is not specified
			reqOpt.ReturnDiagnosticInfo = false;			// don't get diagnostic messages (speeds up response)
			reqOpt.ReturnErrorText = true;					// we want error messages
			reqOpt.ReturnItemPath = false;					// don't repeat the item path (speeds up response)
			reqOpt.ReturnItemName = false;					// don't repeat the item name (speeds up response)
			reqOpt.ReturnItemTime = true;					// we want the time stamp of the value transmitted
		}

		// format the timestamp in a better way (i.e. with milliseconds)

		protected string formatTimeStamp(System.DateTime oldTimeStamp) {
			string dd = null;
			string mm = null;
			string yy = null;
			string hh = null;
			string nn = null;
			string ss = null;
			string ms = null;

			if(oldTimeStamp.Day >=10) { dd = oldTimeStamp.Day.ToString(); } else { dd = "0" + oldTimeStamp.Day.ToString(); }
			if(oldTimeStamp.Month >=10) { mm = oldTimeStamp.Month.ToString(); } else { mm = "0" + oldTimeStamp.Month.ToString(); }
			yy = oldTimeStamp.Year.ToString();

			if(oldTimeStamp.Hour >= 10) { hh = oldTimeStamp.Hour.ToString(); } else { hh = "0" + oldTimeStamp.Hour.ToString(); }
			if(oldTimeStamp.Minute >= 10) { nn = oldTimeStamp.Minute.ToString(); } else { nn = "0" + oldTimeStamp.Minute.ToString(); }
			if(oldTimeStamp.Second >= 10) { ss = oldTimeStamp.Second.ToString(); } else { ss = "0" + oldTimeStamp.Second.ToString(); }
			if(oldTimeStamp.Millisecond >= 100) {
				ms = oldTimeStamp.Millisecond.ToString();
			} else {
				if(oldTimeStamp.Millisecond < 10) { ms = "00" + oldTimeStamp.Millisecond.ToString(); } else { ms = "0" + oldTimeStamp.Millisecond.ToString(); }
			}

			return dd + "-" + mm + "-" + yy + " " + hh + ":" + nn + ":" + ss + "." + ms;
		}

		// handling OPC XML-DA services

		protected void serviceSubscribe() {
			opcService.SubscribeReplyItemList replyItemList = null;
			opcService.SubscribeRequestItemList reqItemList = new opcService.SubscribeRequestItemList();
			reqItemList.Deadband = 0.0F;										// no filter
			reqItemList.DeadbandSpecified = true;								// obey deadband setting
			reqItemList.EnableBuffering = false;								// no event buffering necessary
			reqItemList.EnableBufferingSpecified = true;						// obey buffering setting
			reqItemList.RequestedSamplingRate = 5000;							// reguest sampling rate change to 5 seconds
			reqItemList.RequestedSamplingRateSpecified = true;					// obey sampling rate setting

			string subscriptionId = null;
			// data variables
			string valueString = null;
			string valueType = null;
			string valueTime = null;
			string valueQuality = null;
			string clientID = null;

			reqItemList.Items = new opcService.SubscribeRequestItem[ settings.items.Count ];
			for(int i=0; i<settings.items.Count; i++) {
				reqItemList.Items[i] = new opcService.SubscribeRequestItem();
				reqItemList.Items[i].ItemName = settings.items[i].ToString();
				reqItemList.Items[i].ClientItemHandle = i.ToString();											// item's handle for quick recognition on item update on client
				reqItemList.ItemPath = "";															// browse path is not explicitly set
			}

			// make the call for subscription to the data items
			try {
				reply = opcServer.Subscribe(
					reqOpt,										// request options (local id, client handle, ...)
					reqItemList,									// list of items to subscribe to
					true,											// return values for items immediately
					30000,										// minimum lifetime for the subscription is 30 seconds
					out replyItemList,								// sucessfully subscribed items
					out errors,								// if errors occured ...
					out subscriptionId						// the granted subscription ID
				);
				if(errors.Length < 1 && replyItemList.Items.Length > 0) {
					// read successful
					responseData += "<status>S_OK</status>\n";
					responseData += "<subscription>" + SecurityElement.Escape(subscriptionId) + "</subscription>\n";
					for (int i=0; i < settings.items.Count; i++) {
						opcService.SubscribeItemValue value = replyItemList.Items[i];
						clientID = value.ItemValue.ClientItemHandle.ToString();
						if(value.ItemValue.Value == null) {
							valueString = "E_NULL";
							valueType = "E_NULL";
							valueTime = "E_NULL";
							valueQuality = "E_NULL";
						} else {
							valueString = value.ItemValue.Value.ToString();
							valueType = value.ItemValue.Value.GetType().ToString();
							valueTime = formatTimeStamp(value.ItemValue.Timestamp);
							valueQuality = value.ItemValue.Quality.QualityField.ToString();
						}
						responseData += "<item>\n";
						responseData += "<id>" + clientID + "</id>\n";
						responseData += "<name>" + SecurityElement.Escape(settings.items[i].ToString()) + "</name>\n";
						responseData += "<description>" + SecurityElement.Escape(settings.description[i].ToString()) + "</description>\n";
						responseData += "<value>" + SecurityElement.Escape(valueString) + "</value>\n";
						responseData += "<type>" + valueType + "</type>\n";
						responseData += "<time>" + valueTime + "</time>\n";
						responseData += "<quality>" + valueQuality + "</quality>\n";
						responseData += "</item>\n";
					}
				} else {
					// couldn't subscribe at all
					responseData += "<status>E_INVALID</status>\n";
					responseData += "<error>" + SecurityElement.Escape(errors[0].Text.ToString()) + "</error>\n"; }
			} catch(Exception e) {
				// exception occured
				responseData += "<status>E_FAIL</status>\n";
				responseData += "<error>" + SecurityElement.Escape(e.Message) + "</error>\n";
			}
		}

		protected void serviceUpdateItems(string subscription) {
			string[] cancelSubId = null;
			opcService.SubscribePolledRefreshReplyItemList[] replyItemList = null;
			string[] sIDs = {subscription};
			string valueString = null, valueTime = null, valueQuality = null;
			string clientID = null;
			bool bufferOverflow = false;
			SetRequestOptions();
			try {
				reply = opcServer.SubscriptionPolledRefresh(
					reqOpt,													// request options (local id, client handle, ...)
					sIDs,								// notification group to poll for updates
					System.DateTime.MinValue,												// return everything not delivered so far
					false,													// don't enforce polling too quickly
					0,														// ignored, since holdTime not set
					false,													// wait for spare resources
					out cancelSubId,							// return the sIDs whose order timed out
					out replyItemList,	// items in subscription with updated values
					out errors,								// if errors occured ...
					out bufferOverflow 							// buffer overflow flag
				);
				if(cancelSubId.Length < 1) {
					responseData += "<status>S_OK</status>\n";
					if(replyItemList.Length>0) {
						for (int i=0; i < replyItemList[0].Items.Length; i++) {
							opcService.ItemValue value = replyItemList[0].Items[i];
							clientID = value.ClientItemHandle.ToString();
							if(value.Value == null) {
								valueString = "E_NULL";
								valueTime = "E_NULL";
								valueQuality = "E_NULL";
							} else {
								valueString = value.Value.ToString();
								valueTime = formatTimeStamp(value.Timestamp);
								valueQuality = value.Quality.QualityField.ToString();
							}
							responseData += "<item>\n";
							responseData += "<id>" + clientID + "</id>\n";
							responseData += "<value>" + SecurityElement.Escape(valueString) + "</value>\n";
							responseData += "<time>" + valueTime + "</time>\n";
							responseData += "<quality>" + valueQuality + "</quality>\n";
							responseData += "</item>\n";
						}
					}
				} else {
					responseData += "<status>E_INVALID</status>\n";
					responseData += "<error>Invalid subscription ID!</error>\n";
				}
			} catch(Exception e) {
				responseData += "<status>E_FAIL</status>\n";
				responseData += "<error>" + SecurityElement.Escape(e.Message) + "</error>\n";
			}
		}


		private void serviceCancel(string subscription) {
			string clientRequestHandle = null;
			try {
				opcServer.SubscriptionCancel(subscription, ref clientRequestHandle);
				responseData += "<status>S_OK</status>";
			} catch(Exception e) {
				responseData += "<status>E_FAIL</status>\n";
				responseData += "<error>" + SecurityElement.Escape(e.Message) + "</error>\n";
			}
		}


		private void serviceWriteItem(string iname, string ivalue, string itype) {
			opcService.WriteRequestItemList list = new opcService.WriteRequestItemList();
			opcService.ItemValue[] values = new opcService.ItemValue[1];
			list.Items = new opcService.ItemValue[1];
			values[0] = new opcService.ItemValue();

			values[0].ItemName = iname;
			values[0].ItemPath = "";
			values[0].ClientItemHandle = "0";
			try {
				switch(itype) {
					case "System.Double": values[0].Value = System.Convert.ToDouble(ivalue); break;
					case "System.Int64": values[0].Value = System.Convert.ToInt64(ivalue); break;
					case "System.UInt64": values[0].Value = System.Convert.ToUInt64(ivalue); break;
					case "System.Int32": values[0].Value = System.Convert.ToInt32(ivalue); break;
					case "System.UInt32": values[0].Value = System.Convert.ToUInt32(ivalue); break;

					case "System.Int16": values[0].Value = System.Convert.ToInt16(ivalue); break;
					case "System.UInt16": values[0].Value = System.Convert.ToUInt16(ivalue); break;
					case "System.Byte": values[0].Value = System.Convert.ToByte(ivalue); break;
					case "System.SByte": values[0].Value = System.Convert.ToSByte(ivalue); break;
					case "System.Boolean": values[0].Value =  System.Convert.ToBoolean(ivalue); break;
					case "System.Char": values[0].Value =  System.Convert.ToChar(ivalue); break;
					case "System.DateTime": values[0].Value = System.Convert.ToDateTime(ivalue); break;
					case "System.Decimal": values[0].Value = System.Convert.ToDecimal(ivalue); break;
					case "System.Single": values[0].Value = System.Convert.ToSingle(ivalue); break;
					case "System.String": values[0].Value = System.Convert.ToString(ivalue); break;
					default: values[0].Value =  System.Convert.ToString(ivalue); break;
				}
				list.Items[0] = values[0];

				opcService.ReplyItemList replyItemList = null;
				reply = opcServer.Write(
					reqOpt,													// request options (local id, client handle, ...)
					list,			// item values to write
					false,													// we don't need the values back
					out replyItemList,								// confirmation about the write operation
					out errors								// list of errors
				);
				if(errors.Length > 0) {
					responseData += "<status>E_FAIL</status>\n";
					responseData += "<error>" + SecurityElement.Escape(errors[0].Text) + "</error>\n";
				} else {
					responseData += "<status>S_OK</status>\n";
				}
			} catch(Exception e) {
				responseData += "<status>E_FAIL</status>\n";
				responseData += "<error>" + SecurityElement.Escape(e.Message) + "</error>\n";
			}
		}


		private void serviceReadItems(bool connect) {
			opcService.ReplyItemList replyItemList = null;
			opcService.ReadRequestItem[] item = new opcService.ReadRequestItem[settings.items.Count];
			opcService.ReadRequestItemList itemList = new opcService.ReadRequestItemList();
			itemList.Items = new opcService.ReadRequestItem[settings.items.Count];

			// data variables
			string valueString = null, valueType = null,	valueTime = null, valueQuality = null;
			string clientID = null;

			for(int i=0; i<item.Length; i++) {
				item[i] = new opcService.ReadRequestItem();
				item[i].ItemName = settings.items[i].ToString();
				item[i].ItemPath = "";
				item[i].ClientItemHandle = i.ToString();
				itemList.Items[i] = item[i];
			}

			// make the call for reading the unknown item
			try {
				reply = opcServer.Read(
					reqOpt,							// request options (local id, client handle, ...)
					itemList,				// requested item (server array position starts at 0)
					out replyItemList,					// current value of item
					out errors					// if errors occured ...
				);
				responseData += "<status>S_OK</status>\n";
				if(connect) { responseData += "<subscription>READ</subscription>\n"; }
				for(int i=0; i < replyItemList.Items.Length; i++) {
					opcService.ItemValue value = replyItemList.Items[i];
					clientID = value.ClientItemHandle.ToString();
					if(value.Value == null) {
						valueString = "E_NULL";
						valueType = "E_NULL";
						valueTime = "E_NULL";
						valueQuality = "E_NULL";
					} else {
						valueString = value.Value.ToString();
						valueType = value.Value.GetType().ToString();
						valueTime = formatTimeStamp(value.Timestamp);
						valueQuality = value.Quality.QualityField.ToString();
					}
					responseData += "<item>\n";
					responseData += "<id>" + clientID + "</id>\n";
					responseData += "<value>" + SecurityElement.Escape(valueString) + "</value>\n";
					if(connect) {
						responseData += "<name>" +
										SecurityElement.Escape(settings.items[i].ToString())
										+ "</name>\n";
						responseData +=  "<description>" + SecurityElement.Escape(settings.description[i].ToString()) + "</description>\n";
						responseData += "<type>" + valueType + "</type>\n";
						responseData += "<time>" + valueTime + "</time>\n";
						responseData += "<quality>" + valueQuality + "</quality>\n";
					}
					responseData += "</item>\n";
				}
			} catch(Exception e) {
				responseData += "<status>E_FAIL</status>\n";
				responseData += "<error>" + SecurityElement.Escape(e.Message) + "</error>\n";
			}
		}


		private void serviceGetProperties() {
			opcService.PropertyReplyList[] replyItemList = null;
			XmlQualifiedName[] propertyNames = new XmlQualifiedName[1];
			propertyNames[0] = new XmlQualifiedName("accessRights", null);					// get access rights property
			opcService.ItemIdentifier[] itemID = new opcService.ItemIdentifier[settings.items.Count];
			for(int i = 0; i<settings.items.Count;i++) {
				itemID[i] = new opcService.ItemIdentifier();
				itemID[i].ItemName = settings.items[i].ToString();
				itemID[i].ItemPath = "";
			}

			try {
				reply = opcServer.GetProperties(
					itemID,									// the requested IDs
					propertyNames,							// the desired properties to return
					null,									// no language ID supported
					null,									// no client handle
					"",										// item path -> see browse
					false,									// don't return additional information like item path or name
					true,									// return explicitly the item name (which must be known to client)
					false,									// don't care about device time
					out replyItemList,						// properties for the item
					out errors								// errors - if occured
				);
				if(errors.Length < 1) {
					responseData += "<status>S_OK</status>\n";
					// handle the replies
					foreach(opcService.PropertyReplyList list in replyItemList) {
						foreach(opcService.ItemProperty itemProperty in list.Properties) {
							// we're only interested into the item name here!
							string suffix = "AccessRights";
							string name = itemProperty.ItemName.TrimEnd(suffix.ToCharArray());
							string access = null;
							switch(itemProperty.Value.ToString()) {
								case "readable"   : access = "read only"; break;
								case "writable"   : access = "write only"; break;
								case "readWritable": access = "read/write"; break;
								default			 : access = "unknown"; break;
							}
							responseData += "<item access=\"" + access + "\">" + SecurityElement.Escape(name.TrimEnd('.')) + "</item>\n";
						}
					}
				} else {
					responseData += "<status>E_INVALID</status>\n";
					responseData += "<error>" + SecurityElement.Escape(errors[0].Text.ToString()) + "</error>\n"; }
			} catch(Exception e) {
				responseData += "<status>E_FAIL</status>\n";
				responseData += "<error>" + SecurityElement.Escape(e.Message) + "</error>\n";
			}
		}


		// ********** web page event handler *********

		private void Page_Load(object sender, System.EventArgs e)
		{
			settings.xml = Server.MapPath("config.xml");
			settings.items = new ArrayList();											// init items array
			settings.description = new ArrayList();

			// read configuration file
			opcServer.Url = "http://localhost";
			System.Xml.XmlTextReader reader = null;
			try {
				reader = new System.Xml.XmlTextReader(settings.xml);
				reader.XmlResolver = null;
				while(reader.Read())
				{
					// get data from config.xml
					// name is used for identifying the element for subscription and write
					if((reader.NodeType==System.Xml.XmlNodeType.Element) && (reader.LocalName=="ServiceURL"))
						opcServer.Url = reader.ReadString();

					if((reader.NodeType==System.Xml.XmlNodeType.Element) && (reader.LocalName=="Item")) {
						settings.items.Add(reader.GetAttribute("Name").ToString());
						settings.description.Add(reader.GetAttribute("Description").ToString());
					}
				}
				reader.Close();

			} catch {
				if(reader != null) { reader.Close(); }						// release config.xml after an error
				opcServer.Url = "http://localhost";
			}
			SetRequestOptions();

			queryID = Request.QueryString.ToString();
			if(queryID == "subscribe") {
				serviceSubscribe();
			} else if(queryID == "cancel") {
				string subscription = Request.Form["sid"];
				serviceCancel(subscription);
			} else if(queryID == "poll") {
				string subscription = Request.Form["sid"];
				serviceUpdateItems(subscription);
			} else if(queryID == "connect") {
				serviceReadItems(true);
			} else if(queryID == "read") {
				serviceReadItems(false);
			} else if(queryID == "write") {
				string iname = Request.Form["name"];
				string ivalue = Request.Form["value"];
				string itype = Request.Form["type"];
				serviceWriteItem(iname,ivalue,itype);
			} else if(queryID == "property") {
				serviceGetProperties();
			} else {
				responseData = "<status>S_NULL</status>\n";
			}

			Response.ContentType = "text/xml";
			Response.Write("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n");
			Response.Write("<opcExplorer>\n");
			Response.Write(responseData);
			Response.Write("</opcExplorer>");
		}



		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}

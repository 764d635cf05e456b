<%@ WebService Language="C#" Class="OPCSimDA" %>
// Stand-in for the OPC simulation server's OPC XML-DA 1.0 service: a few simulated items held in memory,
// answering Read, Write, Subscribe, SubscriptionPolledRefresh, SubscriptionCancel and GetProperties.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

public class ItemRequest { [XmlAttribute] public string ItemName, ClientItemHandle; }
public class ItemRequestList { [XmlElement("Items")] public ItemRequest[] Items; }
public class Quality { [XmlAttribute] public string QualityField = "good"; }
public class ItemValue
{
	public object Value;
	public Quality Quality;
	[XmlAttribute] public string ItemName, ClientItemHandle;
	[XmlAttribute] public DateTime Timestamp;
	[XmlIgnore] public bool TimestampSpecified;
	[XmlAttribute] public XmlQualifiedName ResultID;
}
public class ItemValueList { [XmlElement("Items")] public ItemValue[] Items; [XmlAttribute] public string SubscriptionHandle; }
public class SubscribeItemValue { public ItemValue ItemValue; }
public class SubscribeItemValueList { [XmlElement("Items")] public SubscribeItemValue[] Items; }
public class Error { public string Text; [XmlAttribute] public XmlQualifiedName ID; }
public class Reply { [XmlAttribute] public DateTime RcvTime, ReplyTime; [XmlAttribute] public string ServerState = "running"; }
public class Property { public object Value; [XmlAttribute] public XmlQualifiedName Name; [XmlAttribute] public string ItemName; }
public class PropertyList { [XmlElement("Properties")] public Property[] Properties; [XmlAttribute] public string ItemName; }

[WebService(Namespace = OPCSimDA.NS)]
[SoapDocumentService(Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
public class OPCSimDA : WebService
{
	public const string NS = "http://opcfoundation.org/webservices/XMLDA/1.0/";
	const string Clock = "Simulation.Clock.Second";

	class Item { public object Value; public DateTime Time = DateTime.Now; public bool Writable = true; }
	class Watch { public string Name; public object Last; }

	static readonly Dictionary<string, Item> Items = new Dictionary<string, Item> {
		{ "Simulation.Tank.Level", new Item { Value = 42.5 } },
		{ "Simulation.Tank.Pump", new Item { Value = true } },
		{ "Simulation.Line.Count", new Item { Value = 7 } },
		{ "Simulation.Line.Label", new Item { Value = "Line 1" } },
		{ Clock, new Item { Value = DateTime.Now.Second, Writable = false } },
	};
	static readonly Dictionary<string, Dictionary<string, Watch>> Subscriptions = new Dictionary<string, Dictionary<string, Watch>>();
	static int lastHandle;

	// Looks up an item; an unknown one is marked in the reply and reported in errors.
	static Item Find(string name, ItemValue reply, List<Error> errors)
	{
		Item item;
		if (Items.TryGetValue(name ?? "", out item))
			return item;
		reply.ResultID = Fail("E_UNKNOWNITEMNAME", "Unknown item name: " + name, errors);
		return null;
	}

	static XmlQualifiedName Fail(string id, string text, List<Error> errors)
	{
		XmlQualifiedName qname = new XmlQualifiedName(id, NS);
		errors.Add(new Error { ID = qname, Text = text });
		return qname;
	}

	// The item's current value, quality and time; the clock item follows the clock.
	static ItemValue Get(string name, string handle, List<Error> errors)
	{
		ItemValue value = new ItemValue { ItemName = name, ClientItemHandle = handle };
		Item item = Find(name, value, errors);
		if (item == null)
			return value;
		if (name == Clock && !item.Value.Equals(DateTime.Now.Second))
		{
			item.Time = DateTime.Now;
			item.Value = item.Time.Second;
		}
		value.Value = item.Value;
		value.Quality = new Quality();
		value.Timestamp = item.Time;
		value.TimestampSpecified = true;
		return value;
	}

	static Reply Done(DateTime received, List<Error> errors, out Error[] Errors)
	{
		Errors = errors.ToArray();
		return new Reply { RcvTime = received, ReplyTime = DateTime.Now };
	}

	[WebMethod]
	public Reply Read(ItemRequestList ItemList, out ItemValueList RItemList, [XmlElement("Errors")] out Error[] Errors)
	{
		DateTime received = DateTime.Now;
		List<Error> errors = new List<Error>();
		lock (Items)
			RItemList = new ItemValueList { Items = Array.ConvertAll(ItemList.Items ?? new ItemRequest[0], r => Get(r.ItemName, r.ClientItemHandle, errors)) };
		return Done(received, errors, out Errors);
	}
	[WebMethod]
	public Reply Write(ItemValueList ItemList, [XmlAttribute] bool ReturnValuesOnReply, out ItemValueList RItemList, [XmlElement("Errors")] out Error[] Errors)
	{
		DateTime received = DateTime.Now;
		List<Error> errors = new List<Error>();
		List<ItemValue> replies = new List<ItemValue>();
		lock (Items)
			foreach (ItemValue request in ItemList.Items ?? new ItemValue[0])
			{
				ItemValue reply = new ItemValue { ItemName = request.ItemName, ClientItemHandle = request.ClientItemHandle };
				Item item = Find(request.ItemName, reply, errors);
				if (item != null && !item.Writable)
					reply.ResultID = Fail("E_READONLY", "The item " + request.ItemName + " is read only.", errors);
				else if (item != null)
					try
					{
						item.Value = Convert.ChangeType(request.Value, item.Value.GetType(), CultureInfo.InvariantCulture);
						item.Time = DateTime.Now;
						if (ReturnValuesOnReply)
							reply = Get(request.ItemName, request.ClientItemHandle, errors);
					}
					catch (Exception e)
					{
						reply.ResultID = Fail("E_BADTYPE", e.Message, errors);
					}
				replies.Add(reply);
			}
		RItemList = new ItemValueList { Items = replies.ToArray() };
		return Done(received, errors, out Errors);
	}

	[WebMethod]
	public Reply Subscribe(ItemRequestList ItemList, [XmlAttribute] bool ReturnValuesOnReply, out SubscribeItemValueList RItemList, [XmlElement("Errors")] out Error[] Errors, [XmlAttribute] out string ServerSubHandle)
	{
		DateTime received = DateTime.Now;
		List<Error> errors = new List<Error>();
		Dictionary<string, Watch> watches = new Dictionary<string, Watch>();
		lock (Items)
		{
			RItemList = new SubscribeItemValueList { Items = Array.ConvertAll(ItemList.Items ?? new ItemRequest[0], r => {
				ItemValue value = Get(r.ItemName, r.ClientItemHandle, errors);
				if (value.ResultID == null)
					watches[r.ClientItemHandle ?? ""] = new Watch { Name = r.ItemName, Last = ReturnValuesOnReply ? value.Value : null };
				return new SubscribeItemValue { ItemValue = ReturnValuesOnReply ? value : new ItemValue { ClientItemHandle = r.ClientItemHandle, ResultID = value.ResultID } };
			}) };
			ServerSubHandle = (++lastHandle).ToString();
			Subscriptions[ServerSubHandle] = watches;
		}
		return Done(received, errors, out Errors);
	}

	// Returns, for each subscription, the items whose values changed since its last refresh.
	[WebMethod]
	public Reply SubscriptionPolledRefresh([XmlElement("ServerSubHandles")] string[] ServerSubHandles, [XmlAttribute] bool ReturnAllItems, [XmlElement("InvalidServerSubHandles")] out string[] InvalidServerSubHandles, [XmlElement("RItemList")] out ItemValueList[] RItemList, [XmlElement("Errors")] out Error[] Errors, [XmlAttribute] out bool DataBufferOverflow)
	{
		DateTime received = DateTime.Now;
		List<Error> errors = new List<Error>();
		List<string> invalid = new List<string>();
		List<ItemValueList> lists = new List<ItemValueList>();
		lock (Items)
			foreach (string handle in ServerSubHandles ?? new string[0])
			{
				Dictionary<string, Watch> watches;
				if (!Subscriptions.TryGetValue(handle ?? "", out watches))
				{
					invalid.Add(handle);
					continue;
				}
				List<ItemValue> changed = new List<ItemValue>();
				foreach (KeyValuePair<string, Watch> watch in watches)
				{
					ItemValue value = Get(watch.Value.Name, watch.Key, errors);
					if (ReturnAllItems || !value.Value.Equals(watch.Value.Last))
						changed.Add(value);
					watch.Value.Last = value.Value;
				}
				if (changed.Count > 0)
					lists.Add(new ItemValueList { SubscriptionHandle = handle, Items = changed.ToArray() });
			}
		InvalidServerSubHandles = invalid.ToArray();
		RItemList = lists.ToArray();
		DataBufferOverflow = false;
		return Done(received, errors, out Errors);
	}

	[WebMethod]
	public void SubscriptionCancel([XmlAttribute] string ServerSubHandle, [XmlAttribute] ref string ClientRequestHandle)
	{
		lock (Items)
			Subscriptions.Remove(ServerSubHandle ?? "");
	}

	[WebMethod]
	public Reply GetProperties([XmlElement("ItemIDs")] ItemRequest[] ItemIDs, [XmlElement("PropertyNames")] XmlQualifiedName[] PropertyNames, [XmlAttribute] bool ReturnAllProperties, [XmlAttribute] bool ReturnPropertyValues, [XmlElement("PropertyLists")] out PropertyList[] PropertyLists, [XmlElement("Errors")] out Error[] Errors)
	{
		DateTime received = DateTime.Now;
		List<Error> errors = new List<Error>();
		bool accessRights = ReturnAllProperties || Array.Exists(PropertyNames ?? new XmlQualifiedName[0], n => n.Name == "accessRights");
		PropertyLists = Array.ConvertAll(ItemIDs ?? new ItemRequest[0], id => {
			Item item = Find(id.ItemName, new ItemValue(), errors);
			PropertyList list = new PropertyList { ItemName = id.ItemName, Properties = new Property[0] };
			if (item != null && accessRights)
				list.Properties = new Property[] { new Property {
					Name = new XmlQualifiedName("accessRights", NS),
					ItemName = id.ItemName + ".AccessRights",
					Value = ReturnPropertyValues ? (item.Writable ? "readWritable" : "readable") : null } };
			return list;
		});
		return Done(received, errors, out Errors);
	}
}

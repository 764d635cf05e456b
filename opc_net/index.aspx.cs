/*
 * Builds the explorer's main page on every request. Page_Load starts from default settings and
 * overlays them with config.xml, or with visualdemo/config.xml when the hidden debug field is
 * "true". On a normal postback it either saves the settings form or imports an uploaded XML
 * address space, and in both cases it rewrites the config file. Any exception resets the settings
 * to the defaults. The finally block then fills the form and emits a dTree script that lists every
 * item, with ScriptText encoding each label.
 */
using System.Diagnostics;
using System.ComponentModel;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Xml;
using System.Collections;
using System.Text;
using System;

namespace opc_net
{
    /*
	 *	 This class creates the main form of opcwebexplorer.
	 */
	public class index : System.Web.UI.Page
	{
		/*
		 *	 The settings struct used to store the configuration
		 */
		protected struct Configuration
		{
			/// <summary>
			/// Server path of the config file that is read first and overwritten on postback.
			/// </summary>
			public string xml;
			public string url;
			/// <summary>
			/// Clamped to at least 1 when read from the file; the form value is taken as is.
			/// </summary>
			public int rate;
			public bool subscribe;
			public System.Collections.ArrayList items;
			/// <summary>
			/// Filled in step with items from the file and the form; the upload branch clears it
			/// and leaves it empty.
			/// </summary>
			public System.Collections.ArrayList description;
		}

		// the configuration
		protected Configuration settings = new Configuration();
        protected HtmlContainerControl opcTree;
        protected TextBox settingsUrl;
        protected DropDownList settingsMode;
        protected DropDownList settingsRate;
        protected TextBox settingsItems;
        protected HtmlInputFile xmlFile;
        /// <summary>
        /// When "true", the demo config is used and postbacks write nothing.
        /// </summary>
        protected HtmlInputHidden debug;

		private void Page_Load(System.Object sender, System.EventArgs e)
		{			
			// temporary values used for the OPC item hierarchy
			string lastFolder = null;
			// Segments of the current item name split on '.'; the last one is the leaf label.
			string[] fields = null;
			// dTree id of the node that the next folder or item hangs under; 0 is the root.
			int parentIndex = 0;
			// Next free dTree node id, starting at 1 because id 0 is the 'Address space' root.
			int index = 1;
			// Parallel to hierarchy: position k holds the node id of the folder path stored at
			// hierarchy[k].
			System.Collections.ArrayList folders = new ArrayList();
			System.Collections.ArrayList hierarchy = new ArrayList();
			XmlTextReader reader = null;
			XmlTextReader tempReader = null;
			
			// set the default configuration
			settings.xml = Server.MapPath("config.xml");				
			settings.url = "http://localhost";
			settings.rate = 10;
			settings.subscribe = true;
			settings.items = new System.Collections.ArrayList();
			settings.description = new System.Collections.ArrayList();
			
			try {			
				if (debug.Value == "true")
				{
					settings.xml = Server.MapPath("visualdemo/config.xml");
				}
				
				// get the XML configuration file
				reader = new XmlTextReader(settings.xml);

				// Only element nodes are examined; ReadString returns the element's text content.
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						switch (reader.LocalName)
						{
							case ("ServiceURL"):
								settings.url = reader.ReadString();

								break;

							case("UpdateRate"):
								// Non-numeric text or a value outside the Int16 range throws, and
								// the catch block restores all defaults. For example, "0" becomes
								// 1.
								settings.rate = Convert.ToInt16(reader.ReadString());

								if (settings.rate < 1)
								{
									settings.rate = 1;
								}

								break;

							case ("UseSubscription"):
								// Any text other than exactly "true" selects polling.
								if (reader.ReadString() == "true")
								{
									settings.subscribe = true;
								}
								else
								{
									settings.subscribe = false;
								}

								break;

							case ("Item"):
								// A missing Name or Description attribute gives null, and ToString
								// then throws into the catch block.
								settings.items.Add(reader.GetAttribute("Name").ToString());
								settings.description.Add(reader.GetAttribute("Description").ToString());
								
								break;
						}
					}
				}
				
				// Closed here so the file is not held open when the writers below overwrite it.
				reader.Close();
				
				// did the user submit the settings form?
				if (IsPostBack && (debug.Value != "true"))
				{
					// store the new configuration in XML or read the uploaded configuration?
					if (xmlFile.PostedFile.ContentLength < 1)
					{
						ArrayList tempItems = null;
						System.Xml.XmlTextWriter writer = null;

						// Splitting on '\n' leaves a trailing '\r' on Windows line endings, which
						// the per-item Trim removes. An empty box still yields one empty name.
						tempItems = new ArrayList(settingsItems.Text.Trim().Split('\n'));
						writer = new XmlTextWriter(settings.xml, Encoding.UTF8);

						writer.Formatting = System.Xml.Formatting.Indented;
						writer.Indentation = 5;

						writer.WriteStartDocument();
						writer.WriteStartElement("config");

						// write the service url
						writer.WriteStartElement("ServiceURL");
						writer.WriteString(settingsUrl.Text);
						writer.WriteEndElement();

						settings.url = settingsUrl.Text;

						// write the service update rate
						writer.WriteStartElement("UpdateRate");
						writer.WriteString(settingsRate.SelectedValue);
						writer.WriteEndElement();

						settings.rate = Convert.ToInt16(settingsRate.SelectedValue);

						// write the service view mode: subscription or polling?
						writer.WriteStartElement("UseSubscription");
						if (settingsMode.SelectedValue == "true")
						{
							writer.WriteString("true");
							settings.subscribe = true;
						}
						else
						{
							writer.WriteString("false");
							settings.subscribe = false;
						}

						writer.WriteEndElement();

						// write the requested items
						writer.WriteStartElement("Items");

						settings.items.Clear();
						settings.description.Clear();

						// Sorts the untrimmed lines, so leading spaces affect the order.
						tempItems.Sort();

						foreach(string tempItem in tempItems)
						{
							writer.WriteStartElement("Item");
							writer.WriteAttributeString("Name", tempItem.Trim());
							writer.WriteAttributeString("Description", "");
							writer.WriteEndElement();

							settings.items.Add(tempItem.Trim());
							settings.description.Add("");
						}

						writer.WriteEndElement();

						writer.WriteEndElement();
						writer.WriteEndDocument();
						writer.Close();
					}
					else
					{
						// use uploaded XML config file
						settings.items.Clear();
						settings.description.Clear();

						tempReader = new XmlTextReader(xmlFile.PostedFile.InputStream);
						// With no resolver, external resources referenced by the uploaded document
						// are not fetched.
						tempReader.XmlResolver = null;
						System.Collections.ArrayList tempFolders = new ArrayList();

						while (tempReader.Read())
						{
							// get the folder names
							if(tempReader.LocalName.Length > 6)
							{
								if (tempReader.LocalName.Substring(0, 7) == "Folders"
									|| tempReader.LocalName.Substring(0, 7) == "Devices")
								{
									// continue with previous folder
									if (tempReader.NodeType == XmlNodeType.EndElement)
									{
										// The end of a Folders/Devices element pops the innermost
										// folder name.
										tempFolders.RemoveAt(tempFolders.Count - 1);
									}
									// new folder name item to read
									else
									{
										// Advances to the node after the start tag and takes its
										// value as the folder name, so the name must be the first
										// child text.
										tempReader.Read();
										tempFolders.Add(tempReader.Value);
									}
								}
							}

							// get the data items
							if (tempReader.NodeType == XmlNodeType.Element && tempReader.LocalName.Length > 8)
							{
								if (tempReader.LocalName.Substring(0, 9) == "DataItems")
								{
									tempReader.Read();
									// The current folder stack is joined with the item text. For
									// example, <Folders>Plant<DataItems>Temp</DataItems></Folders>
									// gives "Plant.Temp", while an empty stack gives ".Temp".
									settings.items.Add(String.Join(".", 
										(string[])tempFolders.ToArray(typeof(string))) 
										+ "." 
										+ tempReader.Value);
								}
							}
						}

						tempReader.Close();

						// Keeps the url, rate and mode read from the existing file and replaces
						// only the item list.
						System.Xml.XmlTextWriter writer = new XmlTextWriter(settings.xml, Encoding.UTF8);

						writer.Formatting = System.Xml.Formatting.Indented;
						writer.Indentation = 5;

						writer.WriteStartDocument();
						writer.WriteStartElement("config");

						// write the service url
						writer.WriteStartElement("ServiceURL");
						writer.WriteString(settings.url);
						writer.WriteEndElement();

						// write the service update rate
						writer.WriteStartElement("UpdateRate");
						writer.WriteString(settings.rate.ToString());
						writer.WriteEndElement();

						// write the service view mode: subscription or polling?
						writer.WriteStartElement("UseSubscription");
						// bool.ToString gives "True", so it is lowered to match the reader's
						// "true" comparison.
						writer.WriteString(settings.subscribe.ToString().ToLower());
						writer.WriteEndElement();

						// write the requested items
						writer.WriteStartElement("Items");

						settings.items.Sort();

						for (int i = 0; i < settings.items.Count; i++)
						{
							writer.WriteStartElement("Item");
							writer.WriteAttributeString("Name", settings.items[i].ToString());
							writer.WriteAttributeString("Description", "");
							writer.WriteEndElement();
						}

						writer.WriteEndElement();

						writer.WriteEndElement();
						writer.WriteEndDocument();
						writer.Close();
					}
				}
			}
			catch (Exception exception)
			{
				// HTML-encoded before writing so the message text is shown as text.
				Response.Write(Server.HtmlEncode(exception.Message));

				// close the readers that the exception left open
				if (reader != null) { reader.Close(); }
				if (tempReader != null) { tempReader.Close(); }

				// fallback in case of caught exception: use the hard-coded default values
				settings.url = "http://localhost";
				settings.rate = 10;
				settings.subscribe = true;
				// With the lists empty, the tree shows only its root.
				settings.items.Clear();
				settings.description.Clear();
			}
			finally
			{
				// set the forms configuration values
				settingsUrl.Text = settings.url;
				// Falls back to the first option when no option value equals the rate; if several
				// match, the last one wins.
				settingsRate.SelectedIndex = 0;

				for (int i = 0; i < settingsRate.Items.Count; i++)
				{
					if (settingsRate.Items[i].Value == settings.rate.ToString())
					{
						settingsRate.SelectedIndex = i;
					}
				}

				if (settings.subscribe)
				{
					// Option 0 is treated as subscription and option 1 as polling.
					settingsMode.SelectedIndex = 0;
				}
				else
				{
					settingsMode.SelectedIndex = 1;
				}

				// Rebuilt below as "\n" + item per line; the leading newline is removed by Trim on
				// the next postback.
				settingsItems.Text = null;

				// OPC item hierarchy
				opcTree.InnerHtml = "\n<p><a href=\"javascript: d.openAll();\">expand all</a> | " +
					"<a href=\"javascript: d.closeAll();\">collapse all</a></p>\n";
				opcTree.InnerHtml += "<script type=\"text/javascript\" language=\"javascript\"><!--\n";
				opcTree.InnerHtml += "d = new dTree('d');\n";
				opcTree.InnerHtml += "d.add(0, -1, 'Address space');\n";

				for (int i = 0; i < settings.items.Count; i++)
				{
					settingsItems.Text += "\n" + settings.items[i].ToString();
				
					fields = settings.items[i].ToString().Split('.');
					// Everything before the last dot is the folder path: "Plant.Line1.Temp" gives
					// "Plant.Line1". A name with no dot gives "", because Math.Max turns -1 into
					// 0.
					lastFolder = settings.items[i].ToString().Substring(0, Math.Max(0, settings.items[i].ToString().LastIndexOf(".")));
					
					lastFolder.TrimEnd('.');

					// new item/folder?
					if (hierarchy.IndexOf(lastFolder) < 0)
					{
						lastFolder = null;
						parentIndex = 0;

						// first add the folders to the hierarchy
						for (int h = 0; h < (fields.Length - 1); h++)
						{
							// Builds the path prefix one segment at a time with a leading dot:
							// null + ".Plant" is ".Plant", then ".Plant.Line1". These dotted
							// strings are the keys stored in hierarchy.
							lastFolder += "." + fields[h];
							
							lastFolder.TrimStart('.');

							if (hierarchy.IndexOf(lastFolder) < 0)
							{
								// new folder
								hierarchy.Add(lastFolder);
								// Records the new folder's node id at the same position as its
								// path in hierarchy.
								folders.Add(index);

								opcTree.InnerHtml += "d.add(" 
									+ index 
									+ ", " 
									+ parentIndex
									+ ", '"
									+ ScriptText(fields[h]) 
									+ "');\n";

								// The next deeper folder, or the leaf, hangs under this new
								// folder.
								parentIndex = index;
								index++;
							}
							else
							{
								// folder already added - get parentIndex
								parentIndex = Convert.ToInt16(folders[hierarchy.IndexOf(lastFolder)]);
							}
						}

						// add the actual item
						opcTree.InnerHtml += "d.add(" 
							+ index 
							+ ", " 
							+ parentIndex
							+ ", '"
							+ ScriptText(fields[fields.Length - 1]) + "'" + ", 'javascript:watch(\\'"
							+ index 
							+ "\\', \\'" 
							+ i 
							+ "\\')" + "');\n";

						index++;
					}
					else
					{
						// folder already added: store the item
						opcTree.InnerHtml += "d.add(" 
							+ index 
							+ ", " 
							+ Convert.ToInt16(folders[hierarchy.IndexOf(lastFolder)])
							+ ", '"
							+ ScriptText(fields[fields.Length - 1]) + "', 'javascript:watch(\\'"
							+ index 
							+ "\\', \\'" 
							+ i 
							+ "\\')');\n";					

						index++;
					}
				}

				// Writes the finished tree into the page where the script runs.
				opcTree.InnerHtml += "document.write(d);\n";
				opcTree.InnerHtml += "--></script>\n";
			}
		}

		/*
		 *	 Encodes a tree label as HTML text inside a single-quoted
		 *	 JavaScript string literal of an inline script block.
		 */
		private static string ScriptText(string value)
		{
			StringBuilder builder = new StringBuilder();

			foreach (char c in System.Web.HttpUtility.HtmlEncode(value))
			{
				if (c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&'
					|| c < ' ' || c == '\u2028' || c == '\u2029')
				{
					builder.AppendFormat("\\u{0:x4}", (int)c);
				}
				else
				{
					builder.Append(c);
				}
			}

			return builder.ToString();
		}

		#region Web Form Designer generated code

		#region OnInit
		protected override void OnInit(EventArgs e)
		{
			// Wires Page_Load to the Load event before the base Init processing runs.
			InitializeComponent();
			base.OnInit(e);
		}
		#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#endregion
	}
}

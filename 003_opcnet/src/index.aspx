<%@ Page language="c#" Inherits="opc_net.index" AutoEventWireup="false" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.01 Transitional//EN">
<html>
	<head>
		<title>OPCWebExplorer</title>
		<script type="text/javascript" src="dtree.js"></script>
		<script type="text/javascript" src="explorer.js"></script>
	</head>
	<body>
		<form id="settings" method="post" enctype="multipart/form-data" runat="server">
			<input type="hidden" id="debug" runat="server" />
			<table cellpadding="8">
				<tr valign="top">
					<td><div id="opcTree" runat="server"></div></td>
					<td id="watch"></td>
				</tr>
			</table>
			<h3>Settings</h3>
			<p>Service URL: <asp:TextBox id="settingsUrl" runat="server" Columns="70" /></p>
			<p>Mode:
				<asp:DropDownList id="settingsMode" runat="server">
					<asp:ListItem Value="true">subscription</asp:ListItem>
					<asp:ListItem Value="false">polling</asp:ListItem>
				</asp:DropDownList>
				Update rate:
				<asp:DropDownList id="settingsRate" runat="server">
					<asp:ListItem>1</asp:ListItem>
					<asp:ListItem>2</asp:ListItem>
					<asp:ListItem>5</asp:ListItem>
					<asp:ListItem>10</asp:ListItem>
					<asp:ListItem>30</asp:ListItem>
					<asp:ListItem>60</asp:ListItem>
				</asp:DropDownList> seconds</p>
			<p>Items, one per line:<br />
				<asp:TextBox id="settingsItems" runat="server" TextMode="MultiLine" Rows="10" Columns="70" /></p>
			<p>or read them from a server configuration file: <input type="file" id="xmlFile" runat="server" /></p>
			<p><input type="submit" value="Save settings" /></p>
		</form>
	</body>
</html>

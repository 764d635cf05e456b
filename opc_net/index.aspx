<%@ Page language="c#" Inherits="opc_net.index" AutoEventWireup="false" %>
<!-- #include file="explorer.inc" -->
			<input type="hidden" id="debug" runat="server" />
		</form>
	</body>
</html>

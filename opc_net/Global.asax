<%@ Application Inherits="opc_net.Global" %>

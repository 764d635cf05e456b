<%@ Page language="c#" Inherits="opc_net.services" AutoEventWireup="false" %>

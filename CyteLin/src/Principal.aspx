<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.Principal" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
    <h2><%= CyteLin.L.LBL("LblGENMenu") %></h2>
    <% if (MensajeError != "") { %><p class="SevenMsgError"><%= MensajeError %></p><% } %>
</asp:Content>

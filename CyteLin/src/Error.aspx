<%@ Page Language="C#" MasterPageFile="~/ModelTelerik.master" Inherits="CyteLin.Error" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
    <h2><%= CyteLin.L.LBL("LblGENSystemError") %></h2>
    <p class="SevenMsgError"><%= HttpUtility.HtmlEncode(ErrorMsg) %></p>
    <p><a href="Login.aspx"><%= CyteLin.L.LBL("LblGENLogin") %></a></p>
</asp:Content>

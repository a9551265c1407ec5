<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.Configuracion" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("Configuracion") %></title>
</asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<h2><%= L.TIT("Configuracion") %></h2>
<% if (CorrectoIns) { %><p class="SevenMsgExito"><%= L.LBL("LblGENMSG_SavedData") %></p><% } %>
<% if (ErrorMsg != "") { %><p class="SevenMsgError"><%= HttpUtility.HtmlEncode(ErrorMsg) %></p><% } %>
<table>
    <tr><td><%= L.LBL("LblGENImpresora") %></td><td><%= HttpUtility.HtmlEncode(elemento.impresora_sys) %></td></tr>
    <tr><td><%= L.LBL("LblGENCheque") %></td><td><%= HttpUtility.HtmlEncode(elemento.impresora_sys_cheq) %></td></tr>
    <tr><td><%= L.LBL("LblGENFactura") %></td><td><%= HttpUtility.HtmlEncode(elemento.impresora_sys_fact) %></td></tr>
    <tr><td><%= L.LBL("LblGENRecibo") %></td><td><%= HttpUtility.HtmlEncode(elemento.impresora_sys_rec) %></td></tr>
    <tr><td><%= L.LBL("LblGENUseCAPTCHA") %></td><td>
        <label><input type="radio" name="rbCaptcha" value="1" <%= elemento.Captcha ? "checked=\"checked\"" : "" %> /><%= L.LBL("LblGENYes") %></label>
        <label><input type="radio" name="rbCaptcha" value="0" <%= elemento.Captcha ? "" : "checked=\"checked\"" %> /><%= L.LBL("LblGENNo") %></label>
    </td></tr>
</table>
<input type="submit" id="btnGuardar" value="<%= L.LBL("LblGENSave") %>" />
</asp:Content>

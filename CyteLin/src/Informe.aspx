<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.Informe" %>
<%@ Import Namespace="CyteLin" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server">
<script type="text/javascript">
    function SetImpresora(v) { }
    // reloads the report with pri=1 and the chosen printer: Page_Load prints it directly
    function Imprimir() {
        var url = location.href.replace(/&pri=\d+/, '').replace(/&prnt=[^&]*/, '');
        location.href = url + '&pri=1&prnt=' + encodeURIComponent($('#cbImpresora').val() || '');
    }
</script>
</asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<h2><%= Titulo %></h2>
<p><a id="lnkPagina" href="<%= Pagina %>">&lt;&lt; <%= Titulo %></a></p>
<%= MensajeError %>
<%= DirectPrintMsg %>
<p><%= L.LBL("LblGENPrinter") %> <%= cbImpresora %> <input type="button" id="btnImprimir" value="<%= L.LBL("LblGENPrint") %>" onclick="Imprimir();" /></p>
<rsweb:ReportViewer ID="rpvReporte" runat="server" />
</asp:Content>

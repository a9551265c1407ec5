<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.Log" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("Log") %></title>
<script type="text/javascript">
    // pager of the table (Maestro.MTabla, Nombre "log") and the search button
    function logPagina(n) {
        Cyte.llamar('GetLogSheet', { Inicio: $('#txtInicio').val(), Final: $('#txtFinal').val(), Pagina: n }, function (d) {
            $('#divLog').html(d);
        });
    }
    $(function () { logPagina(1); });
</script>
</asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<h2><%= L.TIT("Log") %></h2>
<p>
    <%= L.LBL("LblGENStart") %> <input type="text" id="txtInicio" value="<%= Inicio.ToShortDateString() %>" />
    <%= L.LBL("LblGENEnd") %> <input type="text" id="txtFinal" value="<%= Final.ToShortDateString() %>" />
    <input type="button" id="btnBuscar" value="<%= L.LBL("LblGENSearch") %>" onclick="logPagina(1);" />
</p>
<div id="divLog"></div>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Model.master" %>
<%@ Import Namespace="CyteLin" %>
<%@ Import Namespace="CyteLin.Business" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("BitacoraSeguridad") %></title></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<h2><%= L.TIT("BitacoraSeguridad") %></h2>
<table>
    <tr><td><%= L.LBL("LblGENUser") %></td><td><%= HTMLSelects.Operadores("", 0, "B", 250) %></td></tr>
    <tr><td><%= L.LBL("LblBSModulo") %></td><td><%= HTMLSelects.Get_ModulosCombo("CambiarModulo();", 0, "B", 250) %></td></tr>
    <tr><td><%= L.LBL("LblBSAplicacion") %></td><td><select id="cbAplicacion" onchange="CambiarAplicacion();" style="width:250px"></select></td></tr>
    <tr><td><%= L.LBL("LblBSDatos") %></td><td><select id="cbDatos" style="width:250px"></select></td></tr>
    <tr><td><%= L.LBL("LblBSOpcion") %></td><td><select id="cbOpcion" style="width:250px"></select></td></tr>
    <tr><td><%= L.LBL("LblGENStart") %></td><td><input type="text" id="txtInicio" value="<%= DateTime.Today.ToShortDateString() %>" /></td></tr>
    <tr><td><%= L.LBL("LblGENEnd") %></td><td><input type="text" id="txtFinal" value="<%= DateTime.Today.ToShortDateString() %>" /></td></tr>
    <tr><td><%= L.LBL("LblBSPalabraClave") %></td><td><input type="text" id="txtPalabra" /></td></tr>
</table>
<input type="button" id="btnReporte" value="<%= L.LBL("LblGENReporte") %>" onclick="Reporte();" />
<script type="text/javascript">
    // module, then application, database and option refilled as the module or application changes
    function CambiarModulo() {
        var m = $('#cbModulosB').val() || 0;
        Cyte.llamar('GetDatosComboBS', { id_modulo: m }, function (d) { $('#cbDatos').html(d); });
        Cyte.llamar('GetAplicacionesCombo', { id_modulo: m }, function (d) { $('#cbAplicacion').html(d); CambiarAplicacion(); });
    }
    function CambiarAplicacion() {
        Cyte.llamar('GetOpcionesCombo', { id_app: $('#cbAplicacion').val() || 0 }, function (d) { $('#cbOpcion').html(d); });
    }
    // report 1000 of Informe.aspx: u user, m module, a application, d database, o option, s start, f end, t key word
    function Reporte() {
        var q = { r: 1000, u: $('#cbOperadorB').val(), m: $('#cbModulosB').val(), a: $('#cbAplicacion').val() || 0, d: $('#cbDatos').val() || 0,
            o: $('#cbOpcion').val() || 0, s: $('#txtInicio').val(), f: $('#txtFinal').val(), t: $('#txtPalabra').val() };
        location.href = '<%= ResolveUrl("~/Informe.aspx") %>?' + $.param(q);
    }
    $(function () {
        // every module first, as the other lists have
        $('#cbModulosB').prepend($('<option value="0"/>').text('[<%= L.LBL("LblGENAll") %>]')).val(0);
        CambiarModulo();
    });
</script>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.Plantillas" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("Plantillas") %></title></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<% if (ErrorMsg != "") { %><p class="SevenMsgError"><%= ErrorMsg %></p><% } %>
<h2><%= L.TIT("Plantillas") %></h2>
<p><a href="<%= ResolveUrl("~/Informe.aspx?r=130") %>"><%= L.LBL("LblGENReporte") %></a></p>
<table id="gridPlantillas"></table>
<script type="text/javascript">
$(function () {
    Cyte.grid('#gridPlantillas', {
        get: 'GetPlantillas', getArgs: { Eliminado: 0, Dominio: '' },
        colModel: [
            { name: 'id_tip_oper', hidden: true },
            { name: 'nombre', label: '<%= L.LBL("LblGENName") %>', editable: true },
            { name: 'descripcion', label: '<%= L.LBL("LblGENDescription") %>', editable: true },
            { name: 'eliminado', hidden: true }
        ],
        put: 'PutPlantillas',
        putArgs: function (f, eliminar) {
            return { id_tip_oper: f.id_tip_oper, nombre: f.nombre, descripcion: f.descripcion, Eliminado: eliminar ? 1 : 0 };
        },
        caption: '<%= L.TIT("Plantillas") %>'
    });
});
</script>
</asp:Content>

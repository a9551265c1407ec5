<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.Terminales" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("Terminales") %></title></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<% if (CorrectoIns) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_SavedData") %></p><% } %>
<% if (CorrectoMod) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_UpdatedData") %></p><% } %>
<% if (CorrectoEli) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_DeletedData") %></p><% } %>
<% if (ErrorMsg != "") { %><p class="SevenMsgError"><%= ErrorMsg %></p><% } %>
<h2><%= L.TIT("Terminales") %></h2>
<p><a href="<%= ResolveUrl("~/Informe.aspx?r=170") %>"><%= L.LBL("LblGENReporte") %></a></p>
<table id="gridTerminales"></table>
<script type="text/javascript">
$(function () {
    Cyte.grid('#gridTerminales', {
        get: 'GetTerminales', getArgs: { Eliminado: 0, Dominio: '' },
        colModel: [
            { name: 'id_terminal', hidden: true },
            { name: 'nombre', label: '<%= L.LBL("LblGENName") %>', editable: true },
            { name: 'activa', label: '<%= L.LBL("LblGENActivo") %>', formatter: 'select', editoptions: { value: '<%= Utils.jqGridYesNoCombo %>' } }
        ],
        put: 'PutTerminales',
        putArgs: function (f, eliminar) {
            return { id_terminal: f.id_terminal, nombre: f.nombre, activa: f.activa === 'False' ? 0 : 1, Eliminado: eliminar ? 1 : 0 };
        },
        caption: '<%= L.TIT("Terminales") %>'
    });
});
</script>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.ComplexScreenModel" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.LBL("LblGENEmpresas") %></title></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<% if (CorrectoIns) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_SavedData") %></p><% } %>
<% if (CorrectoMod) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_UpdatedData") %></p><% } %>
<% if (CorrectoEli) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_DeletedData") %></p><% } %>
<% if (ErrorMsg != "") { %><p class="SevenMsgError"><%= ErrorMsg %></p><% } %>
<h2><%= L.LBL("LblGENEmpresas") %></h2>
<table id="gridEmpresas"></table>
<script type="text/javascript">
$(function () {
    Cyte.grid('#gridEmpresas', {
        get: 'GetEmpresas', getArgs: { Eliminado: 0, Dominio: '' },
        colModel: [
            { name: 'id_entidad', hidden: true },
            { name: 'nombre', label: '<%= L.LBL("LblGENName") %>', editable: true },
            { name: 'direccion1', label: '<%= L.LBL("LblGENDireccion") %>', editable: true },
            { name: 'telefonos', label: '<%= L.LBL("LblGENTelefono") %>', editable: true },
            { name: 'fax', label: '<%= L.LBL("LblGENFax") %>', editable: true },
            { name: 'e_mail', label: '<%= L.LBL("LblGENEmail") %>', editable: true },
            { name: 'fecha_entidad', label: '<%= L.LBL("LblGENDate") %>', editable: true },
            { name: 'juego_activo', hidden: true },
            { name: 'cedula', label: '<%= L.LBL("LblMANEMPCedulaJurídica") %>', editable: true },
            { name: 'logo', hidden: true }
        ],
        put: 'PutEmpresas', del: false,
        putArgs: function (f) {
            return { id_entidad: f.id_entidad, nombre: f.nombre, logo: '', direccion1: f.direccion1, telefonos: f.telefonos, fax: f.fax,
                e_mail: f.e_mail, fecha_entidad: f.fecha_entidad, juego_activo: f.juego_activo || 0, cedula: f.cedula };
        },
        caption: '<%= L.LBL("LblGENEmpresas") %>'
    });
});
</script>
</asp:Content>

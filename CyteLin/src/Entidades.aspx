<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.Entidades" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("Entidades") %></title></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<% if (CorrectoIns) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_SavedData") %></p><% } %>
<% if (CorrectoMod) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_UpdatedData") %></p><% } %>
<% if (CorrectoEli) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_DeletedData") %></p><% } %>
<% if (ErrorMsg != "") { %><p class="SevenMsgError"><%= ErrorMsg %></p><% } %>
<h2><%= L.TIT("Entidades") %></h2>
<p><a href="<%= ResolveUrl("~/Informe.aspx?r=120") %>"><%= L.LBL("LblGENReporte") %></a></p>
<table id="gridEntidades"></table>
<h3><%= L.LBL("LblGENDatos") %></h3>
<table id="gridDatos"></table>
<h3><%= L.LBL("LblMANENTFechaSistema") %></h3>
<table id="gridFecha"></table>
<script type="text/javascript">
$(function () {
    var sino = { value: '<%= Utils.jqGridYesNoCombo %>' };
    var entidad = function () { return $('#gridEntidades').jqGrid('getGridParam', 'selrow') || 0; };
    var dato = function () {
        var id = $('#gridDatos').jqGrid('getGridParam', 'selrow');
        return id ? $('#gridDatos').jqGrid('getRowData', id) : {};
    };
    Cyte.grid('#gridEntidades', {
        get: 'GetEntidades', getArgs: { Eliminado: 0, Dominio: '' },
        colModel: [
            { name: 'id_juego', hidden: true },
            { name: 'descripcion', label: '<%= L.LBL("LblGENDescription") %>', editable: true },
            { name: 'activo', label: '<%= L.LBL("LblGENActivo") %>', formatter: 'select', editoptions: sino },
            { name: 'log_sheet', label: '<%= L.LBL("LblMANBitacora") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: sino },
            { name: 'front_principal', label: '<%= L.LBL("LblMANENTFront_Principal") %>', editable: true, edittype: 'select', formatter: 'select',
              editoptions: { value: '<%= HttpUtility.JavaScriptStringEncode(cbBasesFront) %>' } }
        ],
        put: 'PutEntidades',
        putArgs: function (f, eliminar) {
            return { id_juego: f.id_juego, descripcion: f.descripcion, activo: 1, log_sheet: f.log_sheet === 'True' ? 1 : 0,
                front_principal: f.front_principal, Eliminado: eliminar ? 1 : 0 };
        },
        caption: '<%= L.TIT("Entidades") %>'
    }).on('jqGridSelectRow', function () { Cyte.recargar('#gridDatos'); });
    Cyte.grid('#gridDatos', {
        get: 'GetDatos', getArgs: function () { return { id_juego: entidad(), Dominio: '' }; },
        colModel: [
            { name: 'id_datos', hidden: true },
            { name: 'id_juego', hidden: true },
            { name: 'id_modulo', label: '<%= L.LBL("LblBSModulo") %>', editable: true },
            { name: 'base_datos', label: '<%= L.LBL("LblGENDatos") %>', editable: true },
            { name: 'descripcion', label: '<%= L.LBL("LblGENDescription") %>', editable: true },
            { name: 'origen_datos', label: '<%= L.LBL("LblGENOrigenDatos") %>', editable: true },
            { name: 'login', label: '<%= L.LBL("LblGENLogin") %>', editable: true },
            { name: 'password', label: '<%= L.LBL("LblGENPassword") %>', hidden: true, editable: true, edittype: 'password', editrules: { edithidden: true } },
            { name: 'servidor', label: '<%= L.LBL("LblMANSERServidor") %>', editable: true },
            { name: 'backup_antes', label: 'backup_antes', editable: true },
            { name: 'backup_desp', label: 'backup_desp', editable: true },
            { name: 'linked_server', label: '<%= L.LBL("LblMANENTServidorVinculadoAbbr") %>', editable: true },
            { name: 'eliminado', hidden: true }
        ],
        put: 'PutDatos',
        putArgs: function (f, eliminar) {
            return { id_datos: f.id_datos, id_juego: f.id_juego || entidad(), id_modulo: f.id_modulo, base_datos: f.base_datos,
                descripcion: f.descripcion, origen_datos: f.origen_datos, login: f.login, password: f.password, servidor: f.servidor,
                backup_antes: f.backup_antes, backup_desp: f.backup_desp, linked_server: f.linked_server, Eliminado: eliminar ? 1 : 0 };
        },
        caption: '<%= L.LBL("LblMANENTBaseDatosActivos") %>'
    }).on('jqGridSelectRow', function () { Cyte.recargar('#gridFecha'); });
    Cyte.grid('#gridFecha', {
        get: 'GetFechaHotelera',
        getArgs: function () { var d = dato(); return { Servidor: d.servidor, BaseDatos: d.base_datos, User: d.login, Pass: d.password, Dominio: '' }; },
        colModel: [
            { name: 'FechaHotelera', label: '<%= L.LBL("LblMANENTFechaSistema") %>', editable: true }
        ],
        put: 'PutFechaHotelera', add: false, del: false,
        putArgs: function (f) {
            var d = dato();
            return { Servidor: d.servidor, BaseDatos: d.base_datos, User: d.login, Pass: d.password, FechaHotelera: f.FechaHotelera };
        },
        caption: '<%= L.LBL("LblMANENTCambiarFechaSistema") %>'
    });
});
</script>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.ServidoresServicios" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("ServidoresServicios") %></title></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<% if (CorrectoIns) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_SavedData") %></p><% } %>
<% if (CorrectoMod) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_UpdatedData") %></p><% } %>
<% if (CorrectoEli) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_DeletedData") %></p><% } %>
<% if (ErrorMsg != "") { %><p class="SevenMsgError"><%= ErrorMsg %></p><% } %>
<h2><%= L.TIT("ServidoresServicios") %></h2>
<p><a href="<%= ResolveUrl("~/Informe.aspx?r=230") %>"><%= L.LBL("LblGENReporte") %></a></p>
<table id="gridServidores"></table>
<h3><%= L.LBL("LblMANSERServicio") %></h3>
<p><%= L.LBL("LblMANSERServidor") %> <select id="cbServidor"></select> <%= L.LBL("LblGENDatos") %> <select id="cbDatos"></select></p>
<table id="gridServicios"></table>
<script type="text/javascript">
$(function () {
    // GetServicios answers automatico and manual as 0/1
    var sino = { value: '<%= Utils.jqGridYesNoCombo.Replace("False", "0").Replace("True", "1") %>' };
    var si = function (v) { return v === 'True' || v === '1' ? 1 : 0; };
    Cyte.grid('#gridServidores', {
        get: 'GetServidorServicio', getArgs: { Eliminado: 0, Dominio: '' },
        colModel: [
            { name: 'id_server', hidden: true },
            { name: 'id_terminal', label: '<%= L.LBL("LblMANSERTerminales") %>', editable: true, edittype: 'select', formatter: 'select',
              editoptions: { value: '<%= HttpUtility.JavaScriptStringEncode(cbTerminales) %>' } },
            { name: 'descripcion', label: '<%= L.LBL("LblGENDescription") %>', editable: true },
            { name: 'remoteport', label: '<%= L.LBL("LblMANSERPuertoRemoto") %>', editable: true },
            { name: 'eliminado', hidden: true }
        ],
        put: 'PutServidorServicio',
        putArgs: function (f, eliminar) {
            return { id_server: f.id_server, id_terminal: f.id_terminal, descripcion: f.descripcion, remoteport: f.remoteport, Eliminado: eliminar ? 1 : 0 };
        },
        caption: '<%= L.TIT("ServidoresServicios") %>'
    });
    // the services of the chosen server on the chosen database; a refilled list keeps the chosen
    // entry while it is still there
    var opciones = function (sel, op, args, col) {
        Cyte.llamar(op, args, function (d) {
            var elegido = $(sel).val();
            $(sel).empty();
            $.each(JSON.parse(d).rows, function (i, r) { $(sel).append($('<option/>').val(r.id).text(r.cell[col])); });
            $(sel).children().filter(function () { return this.value === elegido; }).prop('selected', true);
            Cyte.recargar('#gridServicios');
        });
    };
    var elegidos = function () { return { Server: $('#cbServidor').val() || 0, Datos: $('#cbDatos').val() || 0 }; };
    var servidores = function () {
        opciones('#cbServidor', 'GetServidor', { Eliminado: 0, Dominio: '' }, 1);
    };
    servidores();
    // a saved or deleted server reloads its grid: the list follows it
    $('#gridServidores').on('reloadGrid', servidores);
    opciones('#cbDatos', 'GetDatos', { id_juego: 0, Dominio: '' }, 4);
    $('#cbServidor, #cbDatos').change(function () { Cyte.recargar('#gridServicios'); });
    Cyte.grid('#gridServicios', {
        get: 'GetServicios', getArgs: function () { return $.extend(elegidos(), { Dominio: '' }); },
        colModel: [
            { name: 'id_serv', hidden: true },
            { name: 'descripcion', label: '<%= L.LBL("LblMANSERServicio") %>' },
            { name: 'automatico', label: '<%= L.LBL("LblMANSERAutomatico") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: sino },
            { name: 'manual', label: '<%= L.LBL("LblMANSERManual") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: sino }
        ],
        put: 'PutServicios', add: false, del: false,
        putArgs: function (f) {
            return $.extend(elegidos(), { Serv: f.id_serv, Auto: si(f.automatico), Manual: si(f.manual) });
        },
        caption: '<%= L.LBL("LblMANSERServicio") %>'
    });
});
</script>
</asp:Content>

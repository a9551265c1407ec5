<%@ Page Language="C#" MasterPageFile="~/Model.master" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("Modulos") %></title></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<h2><%= L.TIT("Modulos") %></h2>
<p>
    <a href="<%= ResolveUrl("~/Informe.aspx?r=110") %>"><%= L.LBL("LblGENReporte") %></a>
    | <a id="lnkAccesos" href="#" onclick="Accesos(); return false;"><%= L.LBL("LblMANMODAccesosOpcion") %></a>
</p>
<table id="gridModulos"></table>
<table id="gridAplicaciones"></table>
<table id="gridOpciones"></table>
<script type="text/javascript">
    // the selected module, application and option: each grid shows the rows of the one above it
    function Elegido(grid) { return $(grid).jqGrid('getGridParam', 'selrow') || 0; }
    function Accesos() {
        if (Elegido('#gridOpciones')) location.href = '<%= ResolveUrl("~/Informe.aspx?r=115") %>&o=' + Elegido('#gridOpciones');
    }
$(function () {
    var sino = { value: '<%= Utils.jqGridYesNoCombo %>' };
    // the module list of the applications, the application list of the options: the grid above
    // as it is now (a new row too), starting on its selected row
    var lista = function (grid, columna) {
        return { defaultValue: function () { return Elegido(grid); }, value: function () {
            var g = $(grid), v = {};
            $.each(g.jqGrid('getDataIDs'), function (i, id) { v[id] = g.jqGrid('getCell', id, columna); });
            return v;
        } };
    };
    Cyte.grid('#gridModulos', {
        get: 'GetModulos', getArgs: { Eliminado: 0, Dominio: '' },
        colModel: [
            { name: 'id_modulo', label: 'Id', width: 60 },
            { name: 'desc_modulo', label: '<%= L.LBL("LblGENDescription") %>', editable: true },
            { name: 'conexion', label: '<%= L.LBL("LblGENOrigenDatos") %>', editable: true },
            { name: 'base_datos', label: '<%= L.LBL("LblGENDatos") %>', editable: true },
            { name: 'activo', hidden: true }
        ],
        // a module is deleted with activo set (WMAN_Modulos_GetInfo lists those with activo 0)
        put: 'PutModulos',
        putArgs: function (f, eliminar) {
            return { id_modulo: f.id_modulo, desc_modulo: f.desc_modulo, conexion: f.conexion, base_datos: f.base_datos,
                activo: eliminar ? 'True' : 'False', Eliminado: eliminar ? 1 : 0 };
        },
        caption: '<%= L.TIT("Modulos") %>'
    }).on('jqGridSelectRow', function () { Cyte.recargar('#gridAplicaciones'); Cyte.recargar('#gridOpciones'); });
    // PutAplicaciones and PutOpciones have no delete
    Cyte.grid('#gridAplicaciones', {
        get: 'GetAplicaciones', getArgs: { Eliminado: 0, Dominio: '' },
        filtro: function (r) { return r.cell[1] == Elegido('#gridModulos'); },
        colModel: [
            { name: 'id_app', hidden: true },
            { name: 'id_modulo', label: '<%= L.LBL("LblBSModulo") %>', editable: true, edittype: 'select', formatter: 'select',
              editoptions: lista('#gridModulos', 'desc_modulo') },
            { name: 'desc_app', label: '<%= L.LBL("LblBSAplicacion") %>', editable: true }
        ],
        put: 'PutAplicaciones', del: false,
        putArgs: function (f) { return { id_app: f.id_app, id_modulo: f.id_modulo, desc_app: f.desc_app }; },
        caption: '<%= L.LBL("LblBSAplicacion") %>'
    }).on('jqGridSelectRow', function () { Cyte.recargar('#gridOpciones'); });
    Cyte.grid('#gridOpciones', {
        get: 'GetOpciones', getArgs: { Eliminado: 0, Dominio: '' },
        filtro: function (r) { return r.cell[1] == Elegido('#gridAplicaciones'); },
        colModel: [
            { name: 'id_opc', label: 'Id', width: 80 },
            { name: 'id_app', label: '<%= L.LBL("LblBSAplicacion") %>', editable: true, edittype: 'select', formatter: 'select',
              editoptions: lista('#gridAplicaciones', 'desc_app') },
            { name: 'desc_opc', label: '<%= L.LBL("LblBSOpcion") %>', editable: true },
            { name: 'va_log_sheet', label: '<%= L.LBL("LblMANBitacora") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: sino },
            { name: 'id_parent', hidden: true },
            { name: 'historico', label: '<%= L.LBL("LblGENHistórico") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: sino }
        ],
        put: 'PutOpciones', del: false,
        putArgs: function (f) {
            return { id_opc: f.id_opc, id_app: f.id_app, desc_opc: f.desc_opc, va_log_sheet: f.va_log_sheet === 'True' ? 1 : 0,
                id_parent: f.id_parent || 0, historico: f.historico === 'True' ? 1 : 0, Eliminado: 0 };
        },
        caption: '<%= L.LBL("LblGENOpciones") %>'
    });
});
</script>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.PermisosUsuarios" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("PermisosUsuarios") %></title></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<h2><%= L.TIT("PermisosUsuarios") %></h2>
<p>
    <%= L.LBL("LblGENUser") %>
    <select id="cbUsuarios" onchange="Recargar();">
    <% if (cbUsuarios != null) foreach (System.Data.DataRow r in cbUsuarios.Rows) { %><option value="<%= r[0] %>"><%= HttpUtility.HtmlEncode(r[1] + " - " + r[2]) %></option><% } %>
    </select>
    <a id="lnkReporte" href="#" onclick="Reporte(); return false;"><%= L.LBL("LblGENReporte") %></a>
</p>
<p>
    <select id="cbPlanillas">
    <% if (cbPlanillas != null) foreach (System.Data.DataRow r in cbPlanillas.Rows) { %><option value="<%= r[0] %>"><%= HttpUtility.HtmlEncode(r[1]) %></option><% } %>
    </select>
    <input type="button" id="btnPlantilla" value="<%= L.LBL("LblMANPERAplicarPlantilla") %>" onclick="AplicarPlantilla();" />
</p>
<p>
    <%= L.LBL("LblBSModulo") %> <select id="cbModulo" onchange="CambiarModulo();"></select>
    <%= L.LBL("LblBSDatos") %> <select id="cbDatos"></select>
    <input type="button" id="btnDarDatos" value="<%= L.LBL("LblGENYes") %>" onclick="PutDatos(0);" />
    <input type="button" id="btnQuitarDatos" value="<%= L.LBL("LblGENNo") %>" onclick="PutDatos(1);" />
</p>
<table id="gridDatos"></table>
<p>
    <%= L.LBL("LblBSAplicacion") %> <select id="cbAplicacion" onchange="CambiarAplicacion();"></select>
    <%= L.LBL("LblBSOpcion") %> <select id="cbOpcion" onchange="CambiarOpcion();"></select>
    <input type="button" id="btnDarOpciones" value="<%= L.LBL("LblGENYes") %>" onclick="PutOpciones(0);" />
    <input type="button" id="btnQuitarOpciones" value="<%= L.LBL("LblGENNo") %>" onclick="PutOpciones(1);" />
</p>
<table id="gridOpciones"></table>
<table id="gridAcceso"></table>
<script type="text/javascript">
    // the operator chosen in cbUsuarios; the module, application and option lists pick the level
    // (1 module, 2 application, 3 option, 0 every option) the option permissions are read and given at
    function Nivel() {
        var o = $('#cbOpcion').val() || 0, a = $('#cbAplicacion').val() || 0, m = $('#cbModulo').val() || 0;
        if (o > 0) return { Opcion: 3, Id: o };
        if (a > 0) return { Opcion: 2, Id: a };
        if (m > 0) return { Opcion: 1, Id: m };
        return { Opcion: 0, Id: 0 };
    }
    function Respuesta(d) {
        if (isNaN(parseInt(d, 10))) $('#MensajeServicio').html(d);
        Recargar();
    }
    function Recargar() {
        Cyte.recargar('#gridDatos');
        Cyte.recargar('#gridOpciones');
        Cyte.recargar('#gridAcceso');
    }
    function Reporte() {
        location.href = 'Informe.aspx?r=160&id=' + $('#cbUsuarios').val() + '&cu=' + encodeURIComponent($('#cbUsuarios option:selected').text());
    }
    function AplicarPlantilla() {
        Cyte.llamar('PutBtnPlantillaUsuario', { Operador: $('#cbUsuarios').val(), Plantilla: $('#cbPlanillas').val() }, Respuesta);
    }
    function PutDatos(eliminar) {
        Cyte.llamar('PutPermisosDatosUsuario', { id_dato: $('#cbDatos').val(), id_oper: $('#cbUsuarios').val(), Eliminado: eliminar }, Respuesta);
    }
    function PutOpciones(eliminar) {
        Cyte.llamar('PutPermisosOpcionesUsuario', $.extend(Nivel(), { Operador: $('#cbUsuarios').val(), Eliminado: eliminar }), Respuesta);
    }
    function CambiarModulo() {
        var m = $('#cbModulo').val();
        Cyte.llamar('GetDatosComboBS', { id_modulo: m }, function (d) { $('#cbDatos').html(d); });
        Cyte.llamar('GetAplicacionesCombo', { id_modulo: m }, function (d) { $('#cbAplicacion').html(d); CambiarAplicacion(); });
    }
    function CambiarAplicacion() {
        Cyte.llamar('GetOpcionesCombo', { id_app: $('#cbAplicacion').val() || 0 }, function (d) { $('#cbOpcion').html(d); CambiarOpcion(); });
    }
    function CambiarOpcion() {
        Cyte.recargar('#gridOpciones');
        Cyte.recargar('#gridAcceso');
    }
    $(function () {
        Cyte.llamar('GetModulos', { Eliminado: 0, Dominio: '' }, function (d) {
            var h = '<option value="0">[<%= L.LBL("LblGENAll") %>]</option>';
            $.each(JSON.parse(d).rows, function (i, r) { h += '<option value="' + r.id + '">' + r.cell[1] + '</option>'; });
            $('#cbModulo').html(h);
            CambiarModulo();
        });
        var sino = { value: '0:<%= L.LBL("LblGENNo") %>;1:<%= L.LBL("LblGENYes") %>' };
        Cyte.grid('#gridDatos', {
            get: 'GetPermisosDatosUsuario', getArgs: function () { return { ID_OPER: $('#cbUsuarios').val(), Dominio: '' }; },
            colModel: [
                { name: 'id_datos', hidden: true },
                { name: 'base_datos', label: '<%= L.LBL("LblBSDatos") %>' },
                { name: 'descripcion', label: '<%= L.LBL("LblMANPERDescripcionDato") %>' },
                { name: 'entidad', label: '<%= L.LBL("LblGENEntity") %>' },
                { name: 'servidor', label: '<%= L.LBL("LblMANSERServidor") %>' },
                { name: 'Permiso', label: '<%= L.LBL("LblMANPERAccesoDatos") %>', formatter: 'select', editoptions: sino }
            ],
            caption: '<%= L.LBL("LblMANPERAccesoDatos") %>'
        });
        Cyte.grid('#gridOpciones', {
            get: 'GetPermisosOpcionesUsuario', getArgs: function () { return $.extend(Nivel(), { Operador: $('#cbUsuarios').val(), Dominio: '' }); },
            colModel: [
                { name: 'id_opc', label: 'Id' },
                { name: 'desc_modulo', label: '<%= L.LBL("LblBSModulo") %>' },
                { name: 'desc_app', label: '<%= L.LBL("LblBSAplicacion") %>' },
                { name: 'desc_opc', label: '<%= L.LBL("LblBSOpcion") %>' },
                { name: 'Permiso', label: '<%= L.LBL("LblMANPERAccesoOpciones") %>', formatter: 'select', editoptions: sino }
            ],
            caption: '<%= L.LBL("LblMANPERAccesoOpciones") %>'
        });
        // who holds the chosen option (its own permission or its template's)
        Cyte.grid('#gridAcceso', {
            get: 'GetAcceso', getArgs: function () { return { Opcion: $('#cbOpcion').val() || 0, Dominio: '' }; },
            colModel: [
                { name: 'id_oper', hidden: true },
                { name: 'nombre', label: '<%= L.LBL("LblGENUser") %>' },
                { name: 'descripcion', label: '<%= L.LBL("LblGENDescription") %>' },
                { name: 'plantilla', label: '<%= L.LBL("LblMANPERPlantillasAccesos") %>' }
            ],
            caption: '<%= L.LBL("LblMANMODAccesosOpcion") %>'
        });
    });
</script>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.Usuarios" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("Usuarios") %></title></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<% if (ErrorMsg != "") { %><p class="SevenMsgError"><%= ErrorMsg %></p><% } %>
<h2><%= L.TIT("Usuarios") %></h2>
<p>
    <!-- the list: Usuario also shows deleted ones; Activo, Clave, Vence sort by them -->
    <label><input type="checkbox" id="chkUsuario" onclick="Cyte.recargar('#gridUsuarios');" /><%= L.LBL("LblGENShowDeleted") %></label>
    <label><input type="checkbox" id="chkActivo" onclick="Cyte.recargar('#gridUsuarios');" /><%= L.LBL("LblGENActivo") %></label>
    <label><input type="checkbox" id="chkClave" onclick="Cyte.recargar('#gridUsuarios');" /><%= L.LBL("LblMANUSUUltimoCambioClave") %></label>
    <label><input type="checkbox" id="chkVence" onclick="Cyte.recargar('#gridUsuarios');" /><%= L.LBL("LblMANUSUVencida") %></label>
</p>
<p>
    <!-- the report: cbu filters by state (ru 0 active, 1 not), cbc by password (rc 0 not expired, 1 expired) -->
    <label><input type="checkbox" id="cbu" /><%= L.LBL("LblGENActivo") %></label>
    <select id="ru"><option value="0"><%= L.LBL("LblMANUSUActivos") %></option><option value="1"><%= L.LBL("LblMANUSUNoActivos") %></option></select>
    <label><input type="checkbox" id="cbc" /><%= L.LBL("LblMANUSUClave") %></label>
    <select id="rc"><option value="0"><%= L.LBL("LblMANUSUNoVencida") %></option><option value="1"><%= L.LBL("LblMANUSUVencida") %></option></select>
    <a id="lnkReporte" href="#" onclick="Reporte(); return false;"><%= L.LBL("LblGENReporte") %></a>
</p>
<p>
    <select id="cbPlanillas"></select>
    <input type="button" id="btnPlantilla" value="<%= L.LBL("LblMANPERAplicarPlantilla") %>" onclick="AplicarPlantilla();" />
</p>
<table id="gridUsuarios"></table>
<script type="text/javascript">
    function Bit(id) { return $(id).is(':checked') ? 1 : 0; }
    function Reporte() {
        location.href = 'Informe.aspx?r=150&cbu=' + Bit('#cbu') + '&cbc=' + Bit('#cbc') + '&ru=' + $('#ru').val() + '&rc=' + $('#rc').val();
    }
    // gives the template chosen to the user selected in the grid
    function AplicarPlantilla() {
        Cyte.llamar('PutBtnPlantillaUsuario', { Operador: $('#gridUsuarios').jqGrid('getGridParam', 'selrow') || 0, Plantilla: $('#cbPlanillas').val() }, function (d) {
            if (isNaN(parseInt(d, 10))) $('#MensajeServicio').html(d);
        });
    }
    $(function () {
        Cyte.llamar('GetPlantillas', { Eliminado: 0, Dominio: '' }, function (d) {
            var h = '';
            $.each(JSON.parse(d).rows, function (i, r) { h += '<option value="' + r.id + '">' + r.cell[1] + '</option>'; });
            $('#cbPlanillas').html(h);
        });
        var sino = { value: '<%= Utils.jqGridYesNoCombo %>' };
        var oculto = { hidden: true, editable: true, editrules: { edithidden: true } };
        Cyte.grid('#gridUsuarios', {
            get: 'GetUsuario',
            getArgs: function () { return { Usuario: Bit('#chkUsuario'), Activo: Bit('#chkActivo'), Clave: Bit('#chkClave'), Vence: Bit('#chkVence'), Pagina: 1, Dominio: '' }; },
            colModel: [
                { name: 'id_oper', hidden: true },
                { name: 'nombre', label: '<%= L.LBL("LblGENName") %>', editable: true },
                { name: 'descripcion', label: '<%= L.LBL("LblGENDescription") %>', editable: true },
                $.extend({ name: 'password', label: '<%= L.LBL("LblGENPassword") %>', edittype: 'password' }, oculto),
                { name: 'fecha_creac', label: '<%= L.LBL("LblGENFechaRegistro") %>' },
                { name: 'fecha_clave', label: '<%= L.LBL("LblMANUSUUltimoCambioClave") %>' },
                { name: 'dias_clave', label: '<%= L.LBL("LblMANUSUDias") %>', editable: true },
                { name: 'activo', label: '<%= L.LBL("LblGENActivo") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: sino },
                { name: 'cambio_clave', label: '<%= L.LBL("LblMANUSUClave") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: sino },
                { name: 'Fecha_acceso', label: '<%= L.LBL("LblMANUSUFechaAcceso") %>' },
                { name: 'layout', hidden: true },
                { name: 'admin', label: '<%= L.LBL("LblMANUSUAdmin") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: sino },
                { name: 'layout_acc', hidden: true },
                { name: 'layout_pos', hidden: true },
                { name: 'layout_inv', hidden: true },
                { name: 'layout_fa', hidden: true },
                { name: 'layout_pr', hidden: true },
                $.extend({ name: 'clave_tarj', label: '<%= L.LBL("LblMANUSUClaveTarjeta") %>', edittype: 'password' }, oculto),
                { name: 'eliminado', hidden: true }
            ],
            put: 'PutUsuario',
            putArgs: function (f, eliminar) {
                var a = { Eliminado: eliminar ? 1 : 0 };
                $.each(['id_oper', 'nombre', 'descripcion', 'password', 'fecha_creac', 'fecha_clave', 'dias_clave', 'layout', 'layout_acc',
                    'layout_pos', 'layout_inv', 'layout_fa', 'layout_pr', 'clave_tarj'], function (i, c) { a[c] = f[c] || ''; });
                $.each(['activo', 'cambio_clave', 'admin'], function (i, c) { a[c] = f[c] === 'True' ? 1 : 0; });
                return a;
            },
            caption: '<%= L.TIT("Usuarios") %>'
        });
    });
</script>
</asp:Content>

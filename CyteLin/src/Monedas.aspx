<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.Monedas" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("Monedas") %></title></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<% if (CorrectoIns) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_SavedData") %></p><% } %>
<% if (CorrectoMod) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_UpdatedData") %></p><% } %>
<% if (CorrectoEli) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_DeletedData") %></p><% } %>
<% if (ErrorMsg != "") { %><p class="SevenMsgError"><%= ErrorMsg %></p><% } %>
<h2><%= L.TIT("Monedas") %></h2>
<p><a href="<%= ResolveUrl("~/Informe.aspx?r=200") %>"><%= L.LBL("LblGENReporte") %></a></p>
<table id="gridMonedas"></table>
<script type="text/javascript">
$(function () {
    var sino = { value: '<%= Utils.jqGridYesNoCombo %>' };
    Cyte.grid('#gridMonedas', {
        get: 'GetMonedas', getArgs: { Eliminado: 0, Dominio: '' },
        colModel: [
            { name: 'id_mone', hidden: true },
            { name: 'cod_mone', label: '<%= L.LBL("LblGENCode") %>', editable: true },
            { name: 'desc_mone', label: '<%= L.LBL("LblGENDescription") %>', editable: true },
            { name: 'tasa', label: '<%= L.LBL("LblGENRate") %>', editable: true },
            { name: 'comision', label: '<%= L.LBL("LblGENCommission") %>', editable: true },
            { name: 'decimales', label: '<%= L.LBL("LblGENDecimals") %>', editable: true },
            { name: 'convertible', label: '<%= L.LBL("LblGENConvertible") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: sino },
            { name: 'facturable', label: '<%= L.LBL("LblGENFacturable") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: sino },
            { name: 'fecha_ult', label: '<%= L.LBL("LblGENFechaCambio") %>' },
            { name: 'refer_mone', label: '<%= L.LBL("LblGENMonBase") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: sino },
            { name: 'eliminado', hidden: true }
        ],
        put: 'PutMonedas',
        putArgs: function (f, eliminar) {
            return { id_mone: f.id_mone, cod_mone: f.cod_mone, desc_mone: f.desc_mone, tasa: f.tasa, comision: f.comision,
                decimales: f.decimales, convertible: f.convertible === 'True' ? 1 : 0, facturable: f.facturable === 'True' ? 1 : 0,
                fecha_ult: f.fecha_ult, refer_mone: f.refer_mone === 'True' ? 1 : 0, Eliminado: eliminar ? 1 : 0 };
        },
        caption: '<%= L.TIT("Monedas") %>'
    });
});
</script>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.DebugImpresoras" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.LBL("LblGENImpresoras") %></title></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<% if (CorrectoIns) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_SavedData") %></p><% } %>
<% if (CorrectoMod) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_UpdatedData") %></p><% } %>
<% if (CorrectoEli) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_DeletedData") %></p><% } %>
<% if (ErrorMsg != "") { %><p class="SevenMsgError"><%= ErrorMsg %></p><% } %>
<h2><%= L.LBL("LblGENImpresoras") %></h2>
<table id="gridImpresoras"></table>
<script type="text/javascript">
$(function () {
    Cyte.grid('#gridImpresoras', {
        get: 'GetImpresoras', getArgs: {},
        colModel: [
            { name: 'id_repo', label: '<%= L.LBL("LblGENReporteAbbr") %>', width: 60 },
            { name: 'descripcion', label: '<%= L.LBL("LblGENDescription") %>' },
            { name: 'tipo_impresora', label: '<%= L.LBL("LblGENType") %>', editable: true, edittype: 'select', formatter: 'select',
              editoptions: { value: '<%= Utils.cbTipoImpresoras() %>' } },
            { name: 'id_papel', label: '<%= L.LBL("LblGENPapel") %>', editable: true, edittype: 'select', formatter: 'select',
              editoptions: { value: '<%= HttpUtility.JavaScriptStringEncode(CyteLin.Globals.jqGridGenie.DataTableToJQGridCombo(CyteLin.Business.HTMLSelects.PapelesJQGrid())) %>' } }
        ],
        // PutImpresoras changes a report's printer type and paper only: no add, no delete
        put: 'PutImpresoras', add: false, del: false,
        putArgs: function (f, eliminar) {
            return { id_repo: f.id_repo, descripcion: f.descripcion, tipo_impresora: f.tipo_impresora, id_papel: f.id_papel, Eliminado: eliminar ? 1 : 0 };
        },
        caption: '<%= L.LBL("LblGENImpresoras") %>'
    });
});
</script>
</asp:Content>

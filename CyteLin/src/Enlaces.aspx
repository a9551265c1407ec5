<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.Enlaces" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("EnlacesModulos") %></title></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<% if (CorrectoIns) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_SavedData") %></p><% } %>
<% if (CorrectoMod) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_UpdatedData") %></p><% } %>
<% if (CorrectoEli) { %><p class="SevenMsgOk"><%= L.LBL("LblGENMSG_DeletedData") %></p><% } %>
<% if (ErrorMsg != "") { %><p class="SevenMsgError"><%= ErrorMsg %></p><% } %>
<h2><%= L.TIT("EnlacesModulos") %></h2>
<p><a href="<%= ResolveUrl("~/Informe.aspx?r=180") %>"><%= L.LBL("LblGENReporte") %></a></p>
<table id="gridEnlaces"></table>
<script type="text/javascript">
$(function () {
    var bases = { value: '<%= HttpUtility.JavaScriptStringEncode(cbBasesEnlace) %>' };
    Cyte.grid('#gridEnlaces', {
        get: 'GetEnlace', getArgs: { Eliminado: 0, Dominio: '' },
        colModel: [
            { name: 'id_enla_datos', hidden: true },
            { name: 'id_datos_origen', label: '<%= L.LBL("LblGENOrigen") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: bases },
            { name: 'id_datos_destino', label: '<%= L.LBL("LblGENDestino") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: bases },
            { name: 'eliminado', hidden: true }
        ],
        put: 'PutEnlace',
        putArgs: function (f, eliminar) {
            return { id_enla_datos: f.id_enla_datos, id_datos_origen: f.id_datos_origen, id_datos_destino: f.id_datos_destino, Eliminado: eliminar ? 1 : 0 };
        },
        caption: '<%= L.TIT("EnlacesModulos") %>'
    });
});
</script>
</asp:Content>

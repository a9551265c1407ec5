<%@ Page Language="C#" MasterPageFile="~/Model.master" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("Nacionalidades") %></title></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<h2><%= L.TIT("Nacionalidades") %></h2>
<p><a href="<%= ResolveUrl("~/Informe.aspx?r=210") %>"><%= L.LBL("LblGENReporte") %></a></p>
<table id="gridNacionalidades"></table>
<script type="text/javascript">
$(function () {
    Cyte.grid('#gridNacionalidades', {
        get: 'GetNacionalidades', getArgs: { Eliminado: 0, Dominio: '' },
        colModel: [
            { name: 'id_naci', hidden: true },
            { name: 'nacionalidad', label: '<%= L.LBL("LblGENCode") %>', editable: true },
            { name: 'desc_nac', label: '<%= L.LBL("LblGENDescription") %>', editable: true },
            { name: 'eliminado', hidden: true }
        ],
        put: 'PutNacionalidades',
        putArgs: function (f, eliminar) {
            return { id_naci: f.id_naci, nacionalidad: f.nacionalidad, desc_nac: f.desc_nac, Eliminado: eliminar ? 1 : 0 };
        },
        caption: '<%= L.TIT("Nacionalidades") %>'
    });
});
</script>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Model.master" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("Impuestos") %></title></asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<h2><%= L.TIT("Impuestos") %></h2>
<p><a href="<%= ResolveUrl("~/Informe.aspx?r=220") %>"><%= L.LBL("LblGENReporte") %></a></p>
<table id="gridImpuestos"></table>
<script type="text/javascript">
$(function () {
    var sino = { value: '<%= Utils.jqGridYesNoCombo %>' };
    Cyte.grid('#gridImpuestos', {
        get: 'GetImpuestos', getArgs: { Eliminado: 0, Dominio: '' },
        colModel: [
            { name: 'id_impu', hidden: true },
            { name: 'desc_impu', label: '<%= L.LBL("LblGENDescription") %>', editable: true },
            { name: 'porc_impu', label: '<%= L.LBL("LblGENPorciento") %>', editable: true },
            { name: 'afecta_cange', label: '<%= L.LBL("LblGENCanje") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: sino },
            { name: 'nivel', label: '<%= L.LBL("LblGENLevel") %>', editable: true },
            { name: 'apli_sup', label: '<%= L.LBL("LblGENApliSup") %>', editable: true, edittype: 'select', formatter: 'select', editoptions: sino },
            { name: 'eliminado', hidden: true }
        ],
        put: 'PutImpuestos',
        putArgs: function (f, eliminar) {
            return { id_impu: f.id_impu, desc_impu: f.desc_impu, porc_impu: f.porc_impu, afecta_cange: f.afecta_cange === 'True' ? 1 : 0,
                nivel: f.nivel, apli_sup: f.apli_sup === 'True' ? 1 : 0, Eliminado: eliminar ? 1 : 0 };
        },
        caption: '<%= L.TIT("Impuestos") %>'
    });
});
</script>
</asp:Content>

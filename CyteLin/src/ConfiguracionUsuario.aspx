<%@ Page Language="C#" MasterPageFile="~/Model.master" Inherits="CyteLin.ConfiguracionUsuario" %>
<%@ Import Namespace="CyteLin" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server"><title><%= L.TIT("ConfiguracionUsuario") %></title>
<script type="text/javascript">
    // the operator's printers: the lists call SetImpresora...; Guardar sends them to the service
    var cfg = {
        IdOperador: '<%= elemento.IdOperador %>',
        impresora: '<%= HttpUtility.JavaScriptStringEncode(elemento.impresora) %>',
        impresora_cheq: '<%= HttpUtility.JavaScriptStringEncode(elemento.impresora_cheq) %>',
        impresora_fact: '<%= HttpUtility.JavaScriptStringEncode(elemento.impresora_fact) %>',
        impresora_rec: '<%= HttpUtility.JavaScriptStringEncode(elemento.impresora_rec) %>',
        Eliminado: 0
    };
    function SetImpresora(v) { cfg.impresora = v; }
    function SetImpresoraCheq(v) { cfg.impresora_cheq = v; }
    function SetImpresoraFact(v) { cfg.impresora_fact = v; }
    function SetImpresoraRec(v) { cfg.impresora_rec = v; }
    function Guardar() {
        Cyte.llamar('PutConfiguracionUsuario', cfg, function (d) {
            if (isNaN(d)) $('#MensajeServicio').html(d);
            else $('#MensajeServicio').html('<p class="SevenMsgExito"><%= L.LBL("LblGENMSG_SavedData") %></p>');
        });
    }
    $(function () {
        // show the saved printers; where none is saved yet the list's choice is the one to save
        $.each({ cbImpresora: 'impresora', cbImpresoraCheq: 'impresora_cheq', cbImpresoraFact: 'impresora_fact', cbImpresoraRec: 'impresora_rec' }, function (id, campo) {
            if (cfg[campo] != '') $('#' + id).val(cfg[campo]);
            else cfg[campo] = $('#' + id).val() || '';
        });
    });
</script>
</asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
<h2><%= L.TIT("ConfiguracionUsuario") %></h2>
<table>
    <tr><td><%= L.LBL("LblGENImpresora") %></td><td><%= cbImpresora %></td><td id="tdImpresora"><%= HttpUtility.HtmlEncode(elemento.impresora) %></td></tr>
    <tr><td><%= L.LBL("LblGENCheque") %></td><td><%= cbImpresoraCheq %></td><td id="tdImpresoraCheq"><%= HttpUtility.HtmlEncode(elemento.impresora_cheq) %></td></tr>
    <tr><td><%= L.LBL("LblGENFactura") %></td><td><%= cbImpresoraFact %></td><td id="tdImpresoraFact"><%= HttpUtility.HtmlEncode(elemento.impresora_fact) %></td></tr>
    <tr><td><%= L.LBL("LblGENRecibo") %></td><td><%= cbImpresoraRec %></td><td id="tdImpresoraRec"><%= HttpUtility.HtmlEncode(elemento.impresora_rec) %></td></tr>
</table>
<input type="button" id="btnGuardar" value="<%= L.LBL("LblGENSave") %>" onclick="Guardar();" />
</asp:Content>

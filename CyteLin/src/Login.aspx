<%@ Page Language="C#" MasterPageFile="~/ModelTelerik.master" Inherits="CyteLin.Login" %>
<asp:Content ContentPlaceHolderID="cpHeader" runat="server">
    <script>
        // cbJuegos' onchange (HTMLSelects.JuegosDatos) refills the databases of the chosen entity
        function mostrarAjaxDatos(id) {
            Cyte.llamar('GetDatosCombo', { IdJuego: id }, function (d) { $('#cbDatos').html(d); });
        }
        $(function () { mostrarAjaxDatos($('#cbJuegos').val()); });
    </script>
</asp:Content>
<asp:Content ContentPlaceHolderID="cpPrincipal" runat="server">
    <h2><%= CyteLin.L.LBL("LblGENLogin") %></h2>
    <% if (ErrorMsg != "") { %><p class="SevenMsgError"><%= ErrorMsg %></p><% } %>
    <table>
        <tr><td><%= CyteLin.L.LBL("LblGENEntity") %></td><td><%= Juegos %></td></tr>
        <tr><td><%= CyteLin.L.LBL("LblGENDatos") %></td><td><select id="cbDatos" name="cbDatos" style="width:180px"></select></td></tr>
        <tr><td><%= CyteLin.L.LBL("LblGENUser") %></td><td><input type="text" name="txtUsuario" /></td></tr>
        <tr><td><%= CyteLin.L.LBL("LblGENPassword") %></td><td><input type="password" name="txtPassword" /></td></tr>
        <tr><td></td><td><button type="submit"><%= CyteLin.L.LBL("LblGENLogin") %></button></td></tr>
    </table>
</asp:Content>

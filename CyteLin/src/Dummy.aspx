<%@ Page Language="C#" Inherits="CyteLin.Dummy" %>
<!DOCTYPE html>
<html>
<head><title>CyteLin</title></head>
<body>
    <form id="form1" runat="server"></form>
</body>
</html>

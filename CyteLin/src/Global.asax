<%@ Application Inherits="CyteLin.Global" Language="C#" %>

<%@ Page Language="C#" Inherits="Admin_Logout" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Lorvanex</title></head>
<body><form id="form1" runat="server"></form></body>
</html>

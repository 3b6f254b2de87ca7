<%@ Page Language="C#" Inherits="Admin_Login" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Lorvanex 管理登录</title></head>
<body>
<form id="form1" runat="server">
<table>
  <tr><td>用户名：</td><td><input type="text" name="username" /></td></tr>
  <tr><td>密码：</td><td><input type="password" name="password" /></td></tr>
  <tr id="errtr" runat="server"><td colspan="2"><asp:Label ID="errmsg" runat="server" ForeColor="Red" /></td></tr>
  <tr><td></td><td><asp:Button ID="btn_Login" runat="server" Text="登录" /></td></tr>
</table>
</form>
</body>
</html>

<%@ Page Language="C#" MasterPageFile="~/Admin/Common/MasterPage.Master" Inherits="Admin_Modules_Admin_Default" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<h2>管理帐户</h2>
<ul><li><a href="ModifyPassword.aspx">修改用户名和密码</a></li></ul>
</asp:Content>

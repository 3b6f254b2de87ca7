<%@ Page Language="C#" MasterPageFile="~/Admin/Common/MasterPage.Master" Inherits="Admin_Modules_Menu_Groups_Add" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<h2>添加菜单组</h2>
<asp:Panel ID="pan_message" runat="server" Visible="false"><p class="message"><asp:Label ID="lbl_message" runat="server" /></p></asp:Panel>
<asp:Panel ID="pan_redirect" runat="server" Visible="false"><p class="message">已保存：<a href="<%= link %>">打开编辑</a></p></asp:Panel>
<asp:Panel ID="pan_editor" runat="server">
<table>
  <tr><td>名称：</td><td><asp:TextBox ID="txt_Name" runat="server" /></td></tr>
  <tr><td>标识：</td><td><asp:TextBox ID="txt_Sign" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button ID="btn_Submit" runat="server" Text="保存" /></td></tr>
</table>
</asp:Panel>
</asp:Content>

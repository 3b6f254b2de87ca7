<%@ Page Language="C#" MasterPageFile="~/Admin/Common/MasterPage.Master" Inherits="Admin_Modules_Menu_Items_Detail" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<h2>编辑菜单</h2>
<asp:Panel ID="pan_message" runat="server" Visible="false"><p class="message"><asp:Label ID="lbl_message" runat="server" /></p></asp:Panel>
<asp:Panel ID="pan_editor" runat="server">
<asp:HiddenField ID="hid_ID" runat="server" />
<table>
  <tr><td>标题：</td><td><asp:TextBox ID="txt_Title" runat="server" /></td></tr>
  <tr><td>链接：</td><td><asp:TextBox ID="txt_Url" runat="server" /></td></tr>
  <tr><td>菜单组：</td><td><asp:DropDownList ID="ddl_GroupID" runat="server" DataTextField="Name" DataValueField="ID" /></td></tr>
  <tr><td>上级菜单：</td><td><asp:DropDownList ID="ddl_ParentID" runat="server" /></td></tr>
  <tr><td>排序：</td><td><asp:TextBox ID="txt_Position" runat="server" Text="0" /></td></tr>
  <tr><td>链接ID：</td><td><asp:TextBox ID="txt_LinkID" runat="server" /></td></tr>
  <tr><td>链接样式：</td><td><asp:TextBox ID="txt_LinkClass" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button ID="btn_Submit" runat="server" Text="保存" /></td></tr>
</table>
</asp:Panel>
</asp:Content>

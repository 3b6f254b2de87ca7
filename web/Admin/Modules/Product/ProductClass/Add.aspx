<%@ Page Language="C#" MasterPageFile="~/Admin/Common/MasterPage.Master" Inherits="Admin_Modules_Product_ProductClass_Add" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<h2>添加产品分类</h2>
<asp:Panel ID="pan_message" runat="server" Visible="false"><p class="message"><asp:Label ID="lbl_message" runat="server" /></p></asp:Panel>
<asp:Panel ID="pan_redirect" runat="server" Visible="false"><p class="message">已保存：<a href="<%= link %>">打开编辑</a></p></asp:Panel>
<asp:Panel ID="pan_editor" runat="server">
<table>
  <tr><td>名称：</td><td><asp:TextBox ID="txt_Name" runat="server" /></td></tr>
  <tr><td>上级分类：</td><td><asp:DropDownList ID="lst_ClassID" runat="server" /></td></tr>
  <tr><td>路径名：</td><td><asp:TextBox ID="txt_PathName" runat="server" /></td></tr>
  <tr><td>排序：</td><td><asp:TextBox ID="txt_OrderBy" runat="server" Text="0" /></td></tr>
  <tr><td>关键词：</td><td><asp:TextBox ID="txt_Keywords" runat="server" /></td></tr>
  <tr><td>描述：</td><td><asp:TextBox ID="txt_Description" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
  <tr><td></td><td><asp:Button ID="btn_Submit" runat="server" Text="保存" /></td></tr>
</table>
</asp:Panel>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Admin/Common/MasterPage.Master" Inherits="Admin_Modules_AppParameter_Add" ValidateRequest="false" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<h2>添加参数</h2>
<asp:Panel ID="pan_message" runat="server" Visible="false"><p class="message"><asp:Label ID="lbl_message" runat="server" /></p></asp:Panel>
<asp:Panel ID="pan_redirect" runat="server" Visible="false"><p class="message">已保存：<a href="<%= link %>">打开编辑</a></p></asp:Panel>
<asp:Panel ID="pan_editor" runat="server">
<asp:HiddenField ID="hid_Type" runat="server" Value="single" />
<table>
  <tr><td>名称：</td><td><asp:TextBox ID="txt_Name" runat="server" /></td></tr>
  <tr><td>类型：</td><td><asp:Button ID="btn_Single" runat="server" Text="单行" Enabled="false" /> <asp:Button ID="btn_Mutiple" runat="server" Text="多行" /> <asp:Button ID="btn_Html" runat="server" Text="HTML" /></td></tr>
  <tr><td>值：</td><td><asp:TextBox ID="txt_Content" runat="server" /><FCKeditorV2:FCKeditor ID="fck_Content" runat="server" Visible="false" /></td></tr>
  <tr><td></td><td><asp:Button ID="btn_Submit" runat="server" Text="保存" /></td></tr>
</table>
</asp:Panel>
</asp:Content>

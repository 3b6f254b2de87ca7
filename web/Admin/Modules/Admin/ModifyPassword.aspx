<%@ Page Language="C#" MasterPageFile="~/Admin/Common/MasterPage.Master" Inherits="Admin_Modules_Admin_ModifyPassword" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<h2>修改用户名和密码</h2>
<asp:Panel ID="pan_message" runat="server" Visible="false"><p class="message"><asp:Label ID="lbl_message" runat="server" /></p></asp:Panel>
<asp:Panel ID="pan_editor" runat="server">
<asp:HiddenField ID="hid_ID" runat="server" />
<table>
  <tr><td>用户名：</td><td><asp:TextBox ID="txt_UserName" runat="server" /></td></tr>
  <tr><td>新密码：</td><td><asp:TextBox ID="txt_PassWord" runat="server" TextMode="Password" /></td></tr>
  <tr><td>确认新密码：</td><td><asp:TextBox ID="txt_PassWordChk" runat="server" TextMode="Password" /></td></tr>
  <tr><td></td><td><asp:Button ID="btn_Submit" runat="server" Text="保存" /> <asp:Button ID="btn_Cancel" runat="server" Text="取消" /></td></tr>
</table>
</asp:Panel>
</asp:Content>

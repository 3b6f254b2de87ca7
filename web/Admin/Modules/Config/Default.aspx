<%@ Page Language="C#" MasterPageFile="~/Admin/Common/MasterPage.Master" Inherits="Admin_Modules_Config_Default" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<h2>网站设置</h2>
<asp:Panel ID="pan_message" runat="server" Visible="false"><p class="message"><asp:Label ID="lbl_message" runat="server" /></p></asp:Panel>
<asp:Panel ID="pan_editor" runat="server">
<table>
  <tr><td>网站标题：</td><td><asp:TextBox ID="txt_Title" runat="server" /></td></tr>
  <tr><td>标题后缀：</td><td><asp:TextBox ID="txt_TitleExtends" runat="server" /></td></tr>
  <tr><td>关键词：</td><td><asp:TextBox ID="txt_Keywords" runat="server" /></td></tr>
  <tr><td>描述：</td><td><asp:TextBox ID="txt_Description" runat="server" /></td></tr>
  <tr><td>版权信息：</td><td><asp:TextBox ID="txt_CopyRight" runat="server" /></td></tr>
  <tr><td>主域名：</td><td><asp:TextBox ID="txt_MainDomain" runat="server" /></td></tr>
  <tr><td>上传根目录：</td><td><asp:TextBox ID="txt_FilePathBase" runat="server" /></td></tr>
  <tr><td>产品图片目录：</td><td><asp:TextBox ID="txt_FilePathProductImages" runat="server" /></td></tr>
  <tr><td>产品缩略图目录：</td><td><asp:TextBox ID="txt_FilePathProductThumbs" runat="server" /></td></tr>
  <tr><td>缩略图宽：</td><td><asp:TextBox ID="txt_ProductThumbWidth" runat="server" /></td></tr>
  <tr><td>缩略图高：</td><td><asp:TextBox ID="txt_ProductThumbHeight" runat="server" /></td></tr>
  <tr><td>SMTP服务器：</td><td><asp:TextBox ID="txt_SmtpServer" runat="server" /></td></tr>
  <tr><td>SMTP帐号：</td><td><asp:TextBox ID="txt_SmtpAccount" runat="server" /></td></tr>
  <tr><td>SMTP密码：</td><td><asp:TextBox ID="txt_SmtpPassword" runat="server" /></td></tr>
  <tr><td>发件人：</td><td><asp:TextBox ID="txt_SmtpSender" runat="server" /></td></tr>
  <tr><td>回复地址：</td><td><asp:TextBox ID="txt_SmtpReplyTo" runat="server" /></td></tr>
  <tr><td></td><td><asp:Button ID="btn_Submit" runat="server" Text="保存" /> <asp:Button ID="btn_Cancel" runat="server" Text="取消" /></td></tr>
</table>
</asp:Panel>
</asp:Content>

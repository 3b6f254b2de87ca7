<%@ Page Language="C#" MasterPageFile="~/Admin/Common/MasterPage.Master" Inherits="Admin_Modules_UI_Detail" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<asp:Panel ID="pan_ActiveResult" runat="server" Visible="false"><p class="message">启用主题<%= activeresult %>！</p></asp:Panel>
<asp:Panel ID="pan_detail" runat="server">
<h2>模板：<asp:Label ID="lbl_Name" runat="server" /></h2>
<table>
  <tr><td>名称：</td><td><asp:Label ID="lbl_Name2" runat="server" /></td></tr>
  <tr><td>作者：</td><td><asp:HyperLink ID="hy_Author" runat="server" /></td></tr>
  <tr><td>目录：</td><td><asp:Label ID="lbl_Folder" runat="server" /></td></tr>
  <tr><td>状态：</td><td><asp:Label ID="lbl_status" runat="server" /></td></tr>
  <tr><td>模板文件：</td><td><asp:DropDownList ID="ddl_templatefiles" runat="server" DataTextField="Name" DataValueField="Name" /></td></tr>
</table>
</asp:Panel>
<asp:DataGrid ID="grid_PageList" runat="server" AutoGenerateColumns="false">
<Columns>
  <asp:TemplateColumn HeaderText="主题"><ItemTemplate><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="预览"><ItemTemplate><img src="<%# ResolveUrl(Convert.ToString(Eval("ScreenShot"))) %>" alt="" width="120" /></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="作者"><ItemTemplate><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Author"))) %></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="?Folder=<%# HttpUtility.UrlEncode(folder) %>&amp;Action=Enable&amp;Theme=<%# HttpUtility.UrlEncode(Convert.ToString(Eval("Folder"))) %>">启用</a></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Admin/Common/MasterPage.Master" Inherits="Admin_Modules_UI_Default" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<h2>模板和主题</h2>
<asp:DataGrid ID="grid_PageList" runat="server" AutoGenerateColumns="false">
<Columns>
  <asp:TemplateColumn HeaderText="名称"><ItemTemplate><a href="Detail.aspx?Folder=<%# HttpUtility.UrlEncode(Convert.ToString(Eval("Folder"))) %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="作者"><ItemTemplate><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Author"))) %></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="目录"><ItemTemplate><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Folder"))) %></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="状态"><ItemTemplate><%# (bool)Eval("Broken") ? "损坏" : "正常" %></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Admin/Common/MasterPage.Master" Inherits="Admin_Modules_AppParameter_Default" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<h2>应用参数</h2>
<p class="links"><a href="Add.aspx">添加参数</a></p>
<asp:Label ID="lbl_result" runat="server" Visible="false" CssClass="message" />
<asp:DataGrid ID="grid_PageList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20">
<Columns>
  <asp:TemplateColumn HeaderText="ID"><ItemTemplate><%# Eval("ID") %></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="名称"><ItemTemplate><a href="Detail.Aspx?ID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="类型"><ItemTemplate><%# Eval("Type") %></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="值"><ItemTemplate><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Value"))) %></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="?Action=DelItem&amp;ID=<%# Eval("ID") %>">删除</a></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
</asp:Content>

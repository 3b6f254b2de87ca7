<%@ Page Language="C#" MasterPageFile="~/Admin/Common/MasterPage.Master" Inherits="Admin_Modules_DIYPage_PageGroup_Default" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<h2>页面组</h2>
<p class="links"><a href="Add.aspx">添加页面组</a></p>
<asp:Label ID="lbl_result" runat="server" Visible="false" CssClass="message" />
<asp:DataGrid ID="grid_PageList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20">
<Columns>
  <asp:TemplateColumn HeaderText="ID"><ItemTemplate><%# Eval("ID") %></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="名称"><ItemTemplate><a href="Detail.Aspx?ID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="路径名"><ItemTemplate><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("PathName"))) %></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="页面"><ItemTemplate><a href="../Page/Default.aspx?GroupID=<%# Eval("ID") %>">页面</a></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="?Action=DelItem&amp;ID=<%# Eval("ID") %>">删除</a></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Admin/Common/MasterPage.Master" Inherits="Admin_Modules_DIYPage_Page_Default" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<h2>自定义页面</h2>
<p class="links"><a href="Add.aspx">添加页面</a></p>
<asp:Label ID="lbl_result" runat="server" Visible="false" CssClass="message" />
<asp:DataGrid ID="grid_PageList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20">
<Columns>
  <asp:TemplateColumn HeaderText="ID"><ItemTemplate><%# Eval("ID") %></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="标题"><ItemTemplate><a href="Detail.Aspx?ID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Title"))) %></a></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="文件名"><ItemTemplate><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("FileName"))) %></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="组ID"><ItemTemplate><%# Eval("GroupID") %></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="?Action=DelItem&amp;ID=<%# Eval("ID") %>">删除</a> <a href="?Action=CopyItem&amp;ID=<%# Eval("ID") %>">复制</a></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
</asp:Content>

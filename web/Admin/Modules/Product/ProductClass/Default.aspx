<%@ Page Language="C#" MasterPageFile="~/Admin/Common/MasterPage.Master" Inherits="Admin_Modules_Product_ProductClass_Default" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<h2>产品分类</h2>
<p class="links"><a href="Add.aspx">添加分类</a></p>
<asp:Label ID="lbl_result" runat="server" Visible="false" CssClass="message" />
<asp:DataGrid ID="grid_PageList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20">
<Columns>
  <asp:TemplateColumn HeaderText="ID"><ItemTemplate><%# Eval("ID") %></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="名称"><ItemTemplate><a href="Detail.Aspx?ID=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("Name"))) %></a></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="上级"><ItemTemplate><%# GetParentClassLinks((int)Eval("ParentID")) %></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="子分类"><ItemTemplate><a href="?ParentID=<%# Eval("ID") %>">子分类</a></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="产品"><ItemTemplate><a href="../Product/Default.aspx?ClassID=<%# Eval("ID") %>">产品</a></ItemTemplate></asp:TemplateColumn>
  <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="?Action=DelItem&amp;ID=<%# Eval("ID") %>">删除</a></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
</asp:Content>

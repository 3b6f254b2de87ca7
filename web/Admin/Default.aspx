<%@ Page Language="C#" Inherits="Admin_Default" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>Lorvanex 管理</title></head>
<body>
<table style="width:100%;height:95vh"><tr>
<td style="width:180px;vertical-align:top">
<ul class="modules">
  <li><a href="Modules/Config/Default.aspx" target="main">网站设置</a></li>
  <li><a href="Modules/AppParameter/Default.aspx" target="main">应用参数</a></li>
  <li><a href="Modules/Article/Classes/Default.aspx" target="main">文章分类</a></li>
  <li><a href="Modules/Article/Items/Default.aspx" target="main">文章</a></li>
  <li><a href="Modules/DIYPage/PageGroup/Default.aspx" target="main">页面组</a></li>
  <li><a href="Modules/DIYPage/Page/Default.aspx" target="main">自定义页面</a></li>
  <li><a href="Modules/Menu/Groups/Default.aspx" target="main">菜单组</a></li>
  <li><a href="Modules/Menu/Items/Default.aspx" target="main">菜单</a></li>
  <li><a href="Modules/Product/ProductClass/Default.aspx" target="main">产品分类</a></li>
  <li><a href="Modules/Product/Product/Default.aspx" target="main">产品</a></li>
  <li><a href="Modules/UI/Default.aspx" target="main">模板和主题</a></li>
  <li><a href="Modules/Admin/Default.aspx" target="main">管理帐户</a></li>
  <li><a href="Logout.aspx">退出</a></li>
</ul>
</td>
<td style="vertical-align:top"><iframe name="main" src="Modules/Config/Default.aspx" style="width:100%;height:100%;border:0"></iframe></td>
</tr></table>
</body>
</html>

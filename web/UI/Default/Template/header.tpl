<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<meta name="keywords" content="{$config_SiteKeywords}" />
<meta name="description" content="{$config_SiteDescription}" />
<title>{$config_SiteTitle}{$config_SiteTitleExtends}</title>
<link rel="stylesheet" href="{$config_themepath}style.css" />
</head>
<body>
<h1><a href="{$config_basepath}Default.aspx">{$config_SiteTitle}</a></h1>
<!--list:menu-start-->
<ul class="menu">
{$menu_custom_Lorvanex.Objects.Menu.Select(1)_false,0}
<!--menu:1rowstart--><li><a href="{$menu.AbsoluteUrl}" id="{$menu.LinkID}" class="{$menu.LinkClass}">{$menu.Title}</a></li><!--menu:1rowend-->
</ul>
<!--list:menu-end-->

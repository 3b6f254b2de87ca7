{$tpl_header.tpl}
<h2>{$base.Name}</h2>
<!--list:classes-start-->
<ul class="classes">
{$classes_custom_Lorvanex.Objects.ArticleClass.Select()_false,0}
<!--classes:1rowstart--><li><a href="{$config_basepath}Article/Default.aspx?ID={$classes.ID}">{$classes.Name}</a></li><!--classes:1rowend-->
</ul>
<!--list:classes-end-->
<!--list:articles-start-->
<ul class="articles">
{$articles_custom_Lorvanex.Objects.Article.Select({$base.ID})_true,10}
<!--articles:1rowstart--><li><a href="{$config_basepath}Article/Detail.aspx?ID={$articles.ID}">{$articles.Title}</a></li><!--articles:1rowend-->
<!--articles:eofrowstart--><li>No articles</li><!--articles:eofrowend-->
</ul>
<p class="pages">Page {$page_Current} of {$page_Count}:
<a href="?ID={$base.ID}&amp;Page={$page_First}">First</a>
<a href="?ID={$base.ID}&amp;Page={$page_Pre}">Previous</a>
<a href="?ID={$base.ID}&amp;Page={$page_Next}">Next</a>
<a href="?ID={$base.ID}&amp;Page={$page_Last}">Last</a></p>
<!--list:articles-end-->
{$tpl_footer.tpl}

{$tpl_header.tpl}
<p class="welcome">{$application_Welcome}</p>
<h2>Articles</h2>
<!--list:articles-start-->
<ul>
{$articles_custom_Lorvanex.Objects.Article.Select()_false,0}
<!--articles:1rowstart--><li><a href="{$config_basepath}Article/Detail.aspx?ID={$articles.ID}">{$articles.Title}</a></li><!--articles:1rowend-->
<!--articles:eofrowstart--><li>No articles</li><!--articles:eofrowend-->
</ul>
<!--list:articles-end-->
<h2>Products</h2>
<!--list:products-start-->
<ul>
{$products_custom_Lorvanex.Objects.Product.Select()_false,0}
<!--products:1rowstart--><li><a href="{$config_basepath}Product/Detail.aspx?ID={$products.ID}">{$products.Name}</a></li><!--products:1rowend-->
<!--products:eofrowstart--><li>No products</li><!--products:eofrowend-->
</ul>
<!--list:products-end-->
{$tpl_footer.tpl}

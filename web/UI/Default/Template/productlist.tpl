{$tpl_header.tpl}
<h2>{$base.Name}</h2>
<!--list:products-start-->
<ul class="products">
{$products_custom_Lorvanex.Objects.Product.Select({$base.ID},true)_false,0}
<!--products:1rowstart--><li><a href="{$config_basepath}Product/Detail.aspx?ID={$products.ID}">{$products.Name}</a></li><!--products:1rowend-->
<!--products:eofrowstart--><li>No products</li><!--products:eofrowend-->
</ul>
<!--list:products-end-->
{$tpl_footer.tpl}

{$tpl_header.tpl}
<h2>{$base.Name}</h2>
<p class="number">No. {$base.Number}</p>
<p class="price">Price: {$base.Price}</p>
<p class="picture"><a href="{$base.PicSrc}"><img src="{$base.PicThumb}" alt="{$base.Name}" /></a></p>
<div class="detail">{$base.Detail}</div>
{$tpl_footer.tpl}

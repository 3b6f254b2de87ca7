{$tpl_header.tpl}
<h2>{$base.Title}</h2>
<div class="content">{$base.Content}</div>
{$tpl_footer.tpl}

{$tpl_header.tpl}
<h2>{$base.Title}</h2>
<p class="date">{$base.Date}</p>
<p class="class">Class: {$getvalue_Lorvanex.Objects.ArticleClass.GetColumnValue({$base.ClassID},"name")}</p>
<div class="content">{$base.Content}</div>
{$tpl_footer.tpl}

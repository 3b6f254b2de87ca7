/*
 * Renders one article by loading it by the positive ID query value and writing the
 * articledetail.tpl output for the configured template and theme to the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Lorvanex.Objects;

using Lorvanex.Modules;

public partial class Article_Detail : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        int iArticleID = 0;
        ArticleModel model = new ArticleModel();

        if (Request.QueryString["ID"] != null && Request.QueryString["ID"].Length > 0)
        {
            // A missing, non-numeric or non-positive ID leaves the empty new model to be rendered.
            int.TryParse(Request.QueryString["ID"], out iArticleID);
        }

        if (iArticleID > 0)
        {
            model = Article.SelectSingle(iArticleID);
        }        

        Response.Write(Template.Load(SiteConfig.Template, SiteConfig.Theme, "articledetail.tpl", model));  
    }   
}

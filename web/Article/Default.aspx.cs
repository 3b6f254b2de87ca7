/*
 * Renders the article list by picking a category model from the ID query value and writing the
 * articlelist.tpl output for the configured template and theme to the response.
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

public partial class Article_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {        
        int iClassId = 0;
        // Fallback model for the whole list, used when no positive ID is given.
        ArticleClassModel objModel = new ArticleClassModel();
        objModel.ID = 0;
        objModel.Name = "文章列表";
        objModel.PathName = "All";
        objModel.Keywords = SiteConfig.Keywords;
        objModel.Description = SiteConfig.Description;
        objModel.ParentID = 0;

        //获取默认文章分类ID
        if (Request.QueryString["ID"] != null && Request.QueryString["ID"].Length > 0)
        {
            // TryParse stores 0 for input like "abc", so the fallback model is kept.
            int.TryParse(Request.QueryString["ID"], out iClassId);
        }

        if (iClassId > 0)
        {
            objModel = ArticleClass.SelectSingle(iClassId);
        }

        Response.Write(Template.Load(SiteConfig.Template, SiteConfig.Theme, "articlelist.tpl", objModel));  
    }
}

/*
 * Looks up a content page from the query string and renders it through page.tpl for the configured
 * template and theme.
 */
using System;
using System.Web;
using System.Web.UI;

using Lorvanex.Objects;
using Lorvanex.Modules;

public partial class Page : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string pageName, pageGroup;
        int pageId = 0;
        PageModel model = null;

        if (Request.QueryString["ID"] != null && Request.QueryString["ID"].Length > 0)
        {
            // An unparseable ID such as "abc" leaves pageId at 0, so the code falls through to the
            // name-and-group lookup.
            int.TryParse(Request.QueryString["ID"], out pageId);
        }

        if (pageId > 0)
        {
            model = Lorvanex.Objects.Page.SelectSingle(pageId);
        }
        else
        {
            pageName = Request.QueryString["Page"];
            pageGroup = Request.QueryString["Group"];
            // Both Page and Group must be present for this lookup to run.
            if (pageGroup != null && pageName != null)
            {
                model = Lorvanex.Objects.Page.SelectSingle(pageName, pageGroup);
            }
        }

        // When neither lookup ran, model is still null and the template is rendered without one.
        Response.Write(Template.Load(SiteConfig.Template, SiteConfig.Theme, "page.tpl", model));
    }
}

/*
 * Writes the product list page: a default model covering all products is built, swapped for the
 * stored class when the query string holds a positive ID, and rendered through Template.Load with
 * productlist.tpl.
 */
using System.Web.UI;
using System;
using System.Web.UI.WebControls;
using Lorvanex.Objects;
using Lorvanex.Modules;

public partial class Product_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        int classId = 0;
        ProductClassModel model = new ProductClassModel();
        model.ID = 0;
        model.Name = "产品列表";
        model.PathName = "All";
        model.Keywords = SiteConfig.Keywords;
        model.Description = SiteConfig.Description;
        model.ParentID = 0;
        if (Request.QueryString["ID"] != null && Request.QueryString["ID"].Length > 0)
        {
            int.TryParse(Request.QueryString["ID"], out classId);
        }
        // A missing, non-numeric, zero or negative ID leaves classId at 0, so the default model is
        // kept.
        if (classId > 0)
        {
            model = ProductClass.SelectSingle(classId);
        }
        Response.Write(Template.Load(SiteConfig.Template, SiteConfig.Theme, "productlist.tpl", model));
    }
}

/*
 * Writes the product detail page: a default product model is built, swapped for the stored product
 * when the query string holds a positive ID, and rendered through Template.Load with
 * productdetail.tpl.
 */
using System.Web.UI;
using System;
using System.Web.UI.WebControls;
using Lorvanex.Objects;
using Lorvanex.Modules;

public partial class Product_Detail : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        int productId = 0;
        ProductModel model = new ProductModel();
        model.ID = 0;
        model.Name = "产品";
        model.Keywords = SiteConfig.Keywords;
        model.Description = SiteConfig.Description;
        model.ClassID = 0;
        if (Request.QueryString["ID"] != null && Request.QueryString["ID"].Length > 0)
        {
            int.TryParse(Request.QueryString["ID"], out productId);
        }
        // TryParse sets productId to 0 on bad input, such as ID=abc, so only a positive number
        // triggers the lookup.
        if (productId > 0)
        {
            model = Product.SelectSingle(productId);
        }
        Response.Write(Template.Load(SiteConfig.Template, SiteConfig.Theme, "productdetail.tpl", model));
    }
}

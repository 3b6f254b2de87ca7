/*
 * Binds the list of all templates from Template.GetTemplates to the page grid on every load,
 * postbacks included.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Lorvanex.Modules;
using Lorvanex.Objects;

public partial class Admin_Modules_UI_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        grid_PageList.DataSource = Template.GetTemplates();
        grid_PageList.DataBind();
    }
}

/*
 * Admin home page that sends any request failing the Admin.chkLogin check to the login page
 * instead of showing its content.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Lorvanex.Objects;

public class Admin_Default : System.Web.UI.Page
{
    protected HtmlHead Head1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Admin.chkLogin())
        {
            Response.Redirect("Login.Aspx");
        }
    }
}

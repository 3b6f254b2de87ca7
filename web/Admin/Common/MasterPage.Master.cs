/*
 * Checks the admin login on every page using this master; if it fails, it sends script that moves
 * the parent window to the area's Login.Aspx and ends the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Lorvanex.Objects;

public partial class Admin_Common_MasterPage : System.Web.UI.MasterPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Admin.chkLogin() == false)
        {
            string url = "";
            // Keeps the first path segment after BasePath. For example, BasePath "/site/" and path
            // "/site/Admin/Users/List.aspx" give "/site/Admin/".
            url = SiteConfig.BasePath + "" + Request.Url.AbsolutePath.Substring(SiteConfig.BasePath.Length, Request.Url.AbsolutePath.Length - SiteConfig.BasePath.Length).Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries)[0] + "/";
            // Sets the parent window's location, so a page shown in a frame sends its containing
            // page to login.
            Response.Write("<script language=\"javascript\">window.parent.location.href='" + url + "Login.Aspx';</script>");
            Response.End();
            return;
        }
    }
}

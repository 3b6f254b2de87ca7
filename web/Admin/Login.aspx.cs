/*
 * Handles the admin login form: on postback it checks the trimmed username and password with
 * Admin.Login, then either points the parent window at Default.Aspx or shows an error row.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Lorvanex.Objects;

public class Admin_Login : System.Web.UI.Page
{
    protected Label errmsg;
    protected HtmlTableRow errtr;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Hidden on every request first, so the error row appears only after a failed login
        // attempt.
        errtr.Visible = false;
        if (IsPostBack)
        {
            string name = Request.Form["username"].Trim();
            string pass = Request.Form["password"].Trim();
            if (Admin.Login(name, pass))
            {
                Response.Write("<script language=\"javascript\">window.parent.window.location.href='Default.Aspx';</script>");
                return;
            }
            else
            {
                errtr.Visible = true;
                errmsg.Text = "登录失败，请重试！";
            }
        }
    }
}

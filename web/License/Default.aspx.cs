/*
 * Web page that derives a key from a host name and timestamp by hashing twice and keeping the
 * first 30 lowercase characters; loading the page does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Management;
using System.Security.Permissions;
using System.Web.Profile;
using System.Web.Security;
using Lorvanex.Common;

public class License_Default : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// time.ToString() follows the current culture, so the same instant can yield different keys
    /// under different cultures.
    /// </summary>
    protected string GenerateKey(string host, DateTime time)
    {
        string key = host + "|t" + Security.MD5Hash(time.ToString()) + " ";
        key = Security.MD5Hash(key + "lorvaNex").ToLower().Substring(0, 30);
        return key;
    }


}

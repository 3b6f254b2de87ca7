/*
 * Shows the details of the UI template folder named by the Folder query value: its themes in a
 * grid, its name, author link, folder and status, and the files of its Template subfolder in a
 * dropdown. The same request can switch the site to that template and a theme when Action is
 * Enable. The fields enabled, folder and activeresult are filled in Page_Load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Lorvanex.Modules;
using System.IO;
using Lorvanex.Objects;

public partial class Admin_Modules_UI_Detail : System.Web.UI.Page
{
    protected string activeresult;
    protected bool enabled = false;
    protected string folder = "";

    /// <summary>
    /// 处理主题切换程序。如果传入了"Action" == "Enable",则启用传入的Theme参数所指的主题。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Concatenating with an empty string turns a missing Folder value into "", which sends the
        // request to the error branch below.
        folder = "" + Request.QueryString["Folder"];

        if (folder.Length > 0)
        {
            // A case-insensitive match against the site's current template marks this folder as in
            // use.
            if (SiteConfig.Template.ToLower() == folder.ToLower())
            {
                this.enabled = true;
            }
            // Binding, labels and activation run only on the first load, not on postbacks.
            if (!IsPostBack)
            {
                grid_PageList.DataSource = Template.GetThemes(folder);
                grid_PageList.DataBind();
                TemplateInfo t = TemplateInfo.GetTemplate(Server.MapPath("~/UI/" + folder));
                lbl_Name.Text = t.Name;
                lbl_Name2.Text = t.Name;
                hy_Author.Text = t.Author;
                hy_Author.NavigateUrl = t.Link;
                lbl_Folder.Text = t.Folder;
                // A folder in use shows as in use even if it is broken.
                lbl_status.Text = (this.enabled) ? "使用中" : (t.Broken) ? "xml损坏或目录不完整" : "正常";
                if (!t.Broken)
                {
                    DirectoryInfo di = new DirectoryInfo(t.Path + "/Template");
                    FileInfo[] fi = di.GetFiles();
                    ddl_templatefiles.DataSource = fi;
                    ddl_templatefiles.DataBind();
                }
                t = null;

                string tag = Request.QueryString["Action"];
                if (tag != null)
                {
                    if (tag == "Enable")
                    {
                        // The success panel appears only when the update returns true; a false
                        // result leaves it hidden.
                        if (SiteConfigDB.ActiveTemplate(folder, Request.QueryString["Theme"]))     //更新数据库认证通过。
                        {
                            this.activeresult = "成功";
                            pan_ActiveResult.Visible = true;
                        }
                    }
                }

            }
        }
        else
        {
            grid_PageList.Visible = false;
            pan_detail.Visible = false;
            Response.Write("参数不完整！");
        }
    }

    /// <summary>
    /// 拼接更改config表Config_Template字段的语句，但不执行。该段代码已经作废。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btn_Enable(object sender, CommandEventArgs e)
    {
        string strSqlUpdate = "update config set Config_Template = '" + Request.QueryString["Folder"] + "',Config_Theme='" + ((TemplateInfo)e.CommandArgument).Folder + "'";
    }
}

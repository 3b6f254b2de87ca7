/*
 * Lists pages, filtered by the GroupID query value when it is above zero, and carries out the
 * delete or copy action named by the Action and ID query values. Actions run only on a
 * non-postback request and before the list is loaded, so the grid already reflects the change. The
 * outcome of an action appears in lbl_result.
 */
#region

using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Lorvanex.Objects;

#endregion

public partial class Admin_Modules_DIYPage_Page_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        string action = Request.QueryString["Action"];

        // The action name is compared in lower case, so "DelItem" and "delitem" match; unknown
        // names do nothing.
        if (!IsPostBack && action != null && action.Length > 0)
        {
            switch (action.ToLower())
            {
                case "delitem":
                    DeleteItem();
                    break;

                case "copyitem":
                    CopyItem();
                    break;

                default:
                    break;
            }
        }

        PageModel[] pages = new PageModel[0];
        int groupid = 0;

        // Convert.ToInt32 turns a null string into 0, so without GroupID every page is listed.
        groupid = Convert.ToInt32(Request.QueryString["GroupID"]);

        if (groupid > 0)
        {
            pages = Lorvanex.Objects.Page.Select(groupid);
        }
        else
        {
            pages = Lorvanex.Objects.Page.Select();
        }

        // The grid is rebound on every request, postbacks included, so its DataSource is set when
        // the page-change handler runs.
        grid_PageList.DataSource = pages;
        grid_PageList.DataBind();
        grid_PageList.PageIndexChanged += new DataGridPageChangedEventHandler(grid_PageList_PageIndexChanged);
    }

    /// <summary>
    /// Sets the new page index and rebinds against the DataSource assigned in Page_Load.
    /// </summary>
    protected void grid_PageList_PageIndexChanged(Object sender, DataGridPageChangedEventArgs e)
    {
        ((DataGrid)sender).CurrentPageIndex = e.NewPageIndex;
        ((DataGrid)sender).DataBind();
    }

    protected void DeleteItem()
    {
        string msg = "";
        // A missing ID converts to 0, which skips the delete and leaves msg empty.
        int itemid = Convert.ToInt32(Request.QueryString["ID"]);
        if (itemid > 0)
        {
            if (Lorvanex.Objects.Page.Delete(itemid))
            {
                msg = "已成功删除ID为" + itemid.ToString() + "的功能页！";
            }
            else
            {
                msg = "删除失败，请稍后重试！或联系LorvaNex.example。";
            }
        }

        // The label is shown only when an ID above zero was processed.
        if (msg.Length > 0)
        {
            lbl_result.Visible = true;
            lbl_result.Text = msg;
        }
    }

    protected void CopyItem()
    {
        string msg = "";
        int itemid = Convert.ToInt32(Request.QueryString["ID"]);
        if (itemid > 0)
        {
            // Copy returns a model, and a copy ID above zero counts as success.
            if (Lorvanex.Objects.Page.Copy(itemid).ID > 0)
            {
                msg = "已成功复制ID为" + itemid.ToString() + "的功能页！";
            }
            else
            {
                msg = "复制失败，请稍后重试！或联系LorvaNex.example。";
            }
        }

        if (msg.Length > 0)
        {
            lbl_result.Visible = true;
            lbl_result.Text = msg;
        }
    }
}

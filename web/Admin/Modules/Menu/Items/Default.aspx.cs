/*
 * Lists menu items in a paged DataGrid and runs delete or copy actions requested through the query
 * string. An Action value is handled only on a non-postback request. It runs before the list is
 * loaded, so the grid already shows the result of the delete or copy. The GroupID query value
 * filters the list to one group; without it all items are shown. Both action methods read the ID
 * query value and report the outcome in lbl_result.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Lorvanex.Objects;
using Menu = Lorvanex.Objects.Menu;
public partial class Admin_Modules_Menu_Items_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Action is matched case-insensitively against "delitem" and "copyitem"; any other value
        // is ignored.
        string action = Request.QueryString["Action"];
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
            }
        }
        MenuModel[] menus = new MenuModel[0];
        int groupid = 0;
        // Convert.ToInt32 of a null string returns 0, so a missing GroupID falls to the unfiltered
        // Menu.Select().
        groupid = Convert.ToInt32(Request.QueryString["GroupID"]);
        if (groupid > 0)
        {
            menus = Menu.Select(groupid);
        }
        else
        {
            menus = Menu.Select();
        }
        // The grid is bound again on every request, postbacks included, so its DataSource is set
        // when the paging handler calls DataBind.
        grid_PageList.DataSource = menus;
        grid_PageList.DataBind();
        grid_PageList.PageIndexChanged += new DataGridPageChangedEventHandler(grid_PageList_PageIndexChanged);
    }
    /// <summary>
    /// Sets the requested page and rebinds the DataSource that Page_Load assigned earlier in the
    /// same request.
    /// </summary>
    protected void grid_PageList_PageIndexChanged(Object sender, DataGridPageChangedEventArgs e)
    {
        ((DataGrid)sender).CurrentPageIndex = e.NewPageIndex;
        ((DataGrid)sender).DataBind();
    }
    protected void DeleteItem()
    {
        string Msg = "";
        // A missing or zero ID converts to 0, so nothing is deleted and no message is shown.
        int id = Convert.ToInt32(Request.QueryString["ID"]);
        if (id > 0)
        {
            if (Menu.Delete(id))
            {
                Msg = "已成功删除ID为" + id.ToString() + "的功能页！";
            }
            else
            {
                Msg = "删除失败，请稍后重试！或联系support.example。";
            }
        }
        // lbl_result is made visible only when a delete was attempted.
        if (Msg.Length > 0)
        {
            this.lbl_result.Visible = true;
            this.lbl_result.Text = Msg;
        }
    }
    protected void CopyItem()
    {
        string Msg = "";
        int id = Convert.ToInt32(Request.QueryString["ID"]);
        if (id > 0)
        {
            // Menu.Copy returns a model, and an ID above zero counts as success; as with delete,
            // an ID of 0 leaves Msg empty.
            if (Menu.Copy(id).ID > 0)
            {
                Msg = "已成功复制ID为" + id.ToString() + "的功能页！";
            }
            else
            {
                Msg = "复制失败，请稍后重试！或联系support.example。";
            }
        }
        if (Msg.Length > 0)
        {
            this.lbl_result.Visible = true;
            this.lbl_result.Text = Msg;
        }
    }
}

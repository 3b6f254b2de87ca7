/*
 * Lists all menu groups in a paged grid. On a first request carrying Action=delitem, it deletes
 * the group named by the ID query value before the list is bound, so the grid already lacks that
 * row. Paging rebinds the full list from MenuGroup.Select at the new page index.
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

public partial class Admin_Modules_Menu_Groups_Default : System.Web.UI.Page
{
    #region Event Handling

    protected void Page_Load(object sender, EventArgs e)
    {
        string action = Request.QueryString["Action"];
        // Only a first GET runs the action; ToLower lets DelItem or DELITEM match too.
        if (!IsPostBack && action != null && action.Length > 0)
        {
            switch (action.ToLower())
            {
                case "delitem":
                    DeleteItem();
                    break;
                default:
                    break;
            }
        }
        if (!Page.IsPostBack)
        {
            MenuGroupModel[] arrMenuItemGroup = MenuGroup.Select();
            grid_PageList.DataSource = arrMenuItemGroup;
            grid_PageList.DataBind();
        }
        // Attached on every request so paging postbacks reach the handler.
        grid_PageList.PageIndexChanged += new DataGridPageChangedEventHandler(grid_PageList_PageIndexChanged);
    }

    protected void grid_PageList_PageIndexChanged(object sender, DataGridPageChangedEventArgs e)
    {
        DataGrid sourceGrid = (DataGrid)sender;
        sourceGrid.CurrentPageIndex = e.NewPageIndex;
        sourceGrid.DataSource = MenuGroup.Select();
        sourceGrid.DataBind();
    }


    #endregion

    #region Methods

    protected void DeleteItem()
    {
        string resultMessage = "";
        // A missing ID converts to 0, which skips the delete and leaves the label hidden; a
        // non-numeric ID throws.
        int itemId = Convert.ToInt32(Request.QueryString["ID"]);
        if (itemId > 0)
        {
            if (MenuGroup.Delete(itemId))
            resultMessage = "已成功删除ID为" + itemId.ToString() + "的功能页组！";
            else
            resultMessage = "删除失败，请稍后重试！或联系www.cms-vendor.example。";
        }
        if (resultMessage.Length > 0)
        {
            lbl_result.Visible = true;
            lbl_result.Text = resultMessage;
        }
    }

    #endregion

}

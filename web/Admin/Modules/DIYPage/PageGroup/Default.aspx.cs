/*
 * Lists every page group in a paged grid and handles a delete request passed in the query string
 * as Action=delitem with an ID. On the first load the delete runs before the grid is bound, so the
 * removed group is already absent from the list. Page changes reload all groups and rebind the
 * grid.
 */
using System;
using System.Data;
using Lorvanex.Objects;

public partial class Admin_Modules_DIYPage_PageGroup_Default : System.Web.UI.Page
{
    
    protected void Page_Load(object sender, EventArgs e)
    {
        //处理指令：
        string action = Request.QueryString["Action"];
        if (!IsPostBack && (action != null) && (action.Length > 0))
        {
            // The action is compared lower-cased, so DelItem and DELITEM also match.
            switch(action.ToLower())
            {
                case "delitem":
                    DeleteItem();
                    break;
            }
        }

        //绑定数据
        if (!(IsPostBack))
        {
            PageGroupModel[] pagegroups = PageGroup.Select();
            grid_PageList.DataSource = pagegroups;
            grid_PageList.DataBind();

        }
        //绑定事件
        grid_PageList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(grid_PageList_PageIndexChanged);

    }

    //绑定看page改变事件
    protected void grid_PageList_PageIndexChanged(object sender, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
    {
        ((System.Web.UI.WebControls.DataGrid)sender).CurrentPageIndex = e.NewPageIndex;
        ((System.Web.UI.WebControls.DataGrid)sender).DataSource = PageGroup.Select();
        ((System.Web.UI.WebControls.DataGrid)sender).DataBind();
    }

    //处理删除指令的操作
    protected void DeleteItem()
    {
        string result = "";

        // A missing ID converts to 0, so nothing is deleted and no message is shown; only positive
        // IDs reach the delete.
        int id = Convert.ToInt32(Request.QueryString["ID"]);
        if (id > 0)
        {
            //删除此项
            if (PageGroup.Delete(id))
            {
                result = "已成功删除ID为" + id.ToString() + "的功能页组！";

            }
            else
            {
                result = "删除失败，请稍后重试！或联系LorvaNex.com。";
            }
        }
        //显示操作提示
        if (result.Length > 0)
        {
            lbl_result.Visible = true;
            lbl_result.Text = result;
        }
    }
}

/*
 * Lists all parameters in a paged grid. On a first request carrying Action=delitem, it also
 * deletes the parameter named by the ID query string. The delete runs before AppParameter.Select,
 * so the grid no longer shows the removed row.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Lorvanex.Objects;

public partial class Admin_Modules_AppParameter_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string action = Request.QueryString["Action"];

        // Postbacks skip this, so paging does not repeat a delete still present in the URL; the
        // action name is matched case-insensitively.
        if (!IsPostBack && action != null && action.Length > 0)
        {
            switch (action.ToLower())
            {
                case "delitem":
                    DeleteItem();
                    break;
            }
        }

        AppParameterModel[] paras = new AppParameterModel[0];
        paras = AppParameter.Select();

        grid_PageList.DataSource = paras;
        grid_PageList.DataBind();
        // The grid is bound on every load; the paging handler then only changes the page index and
        // rebinds the same source.
        grid_PageList.PageIndexChanged += new DataGridPageChangedEventHandler(grid_PageList_PageIndexChanged);
    }

    protected void grid_PageList_PageIndexChanged(object sender, DataGridPageChangedEventArgs e)
    {
        DataGrid grid = (DataGrid)sender;
        grid.CurrentPageIndex = e.NewPageIndex;
        grid.DataBind();
    }

    protected void DeleteItem()
    {
        string result = "";

        // A missing ID converts to 0, which skips the delete and leaves result empty, so no label
        // is shown.
        int id = Convert.ToInt32(Request.QueryString["ID"]);

        if (id > 0)
        {
            if (AppParameter.Delete(id))
            {
                result = "已成功删除ID为" + id.ToString() + "的参数！";
            }
            else
            {
                result = "删除失败，请稍后重试！或联系support.example。";
            }
        }

        if (result.Length > 0)
        {
            lbl_result.Visible = true;
            lbl_result.Text = result;
        }
    }
}

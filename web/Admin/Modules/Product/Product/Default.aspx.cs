/*
 * Lists products in a paged grid, optionally filtered by the ClassID query value, and handles an
 * Action=delitem request that deletes the product given by ID.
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

public partial class Admin_Modules_Product_Product_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string action = Request.QueryString["Action"];
        // Deletion runs before the grid is loaded, so the removed product is already missing from
        // the listing.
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

        ProductModel[] P = new ProductModel[0];
        int CurID = 0;
        // Convert.ToInt32 turns a missing ClassID into 0, which lists all products.
        CurID = Convert.ToInt32(Request.QueryString["ClassID"]);
        if (CurID > 0)
        {
            P = Product.Select(CurID);
        }
        else
        {
            P = Product.Select();
        }
        grid_PageList.DataSource = P;
        grid_PageList.DataBind();
        grid_PageList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(grid_PageList_PageIndexChanged);
    }

    /// <summary>
    /// Only the page index changes here; the DataSource assigned in Page_Load earlier in this
    /// request is rebound.
    /// </summary>
    protected void grid_PageList_PageIndexChanged(Object sender, DataGridPageChangedEventArgs e)
    {
        ((DataGrid)sender).CurrentPageIndex = e.NewPageIndex;
        ((DataGrid)sender).DataBind();
    }

    protected void DeleteItem()
    {
        string strInfo = "";
        int delID = Convert.ToInt32(Request.QueryString["ID"]);
        // A missing or non-positive ID does nothing, and the result label stays hidden.
        if (delID > 0)
        {
            if (Product.Delete(delID))
            {
                strInfo = "已成功删除ID为" + delID.ToString() + "的产品！";
            }
            else
            {
                strInfo = "删除失败，请稍后重试！或联系support.example。";
            }
        }
        if (strInfo.Length > 0)
        {
            lbl_result.Visible = true;
            lbl_result.Text = strInfo;
        }
    }
}

/*
 * Shows articles in a paged grid, filtered by the ClassID query value when it is positive. A
 * first-load request with Action=delitem deletes the article given by the ID query value before
 * the list is read, so the grid already leaves out the deleted row. The result of a delete appears
 * in lbl_result.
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

public partial class Admin_Modules_Article_Items_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        String action = Request.QueryString["Action"];

        // Deletes only on a non-postback request. The action is matched without regard to case, so
        // "DelItem" also works. Unknown actions are ignored.
        if (!IsPostBack && action != null && action.Length > 0)
        {
            switch (action.ToLower())
            {
                case "delitem":
                    {
                        DeleteItem();
                        break;
                    }
            }
        }
        ArticleModel[] articlelist = new ArticleModel[]{};

        int classid = 0;
        // Convert.ToInt32 returns 0 for a missing value, so no ClassID lists all articles. A
        // non-numeric value throws FormatException.
        classid = Convert.ToInt32(Request.QueryString["ClassID"]);
        if (classid > 0)
        {
            articlelist = Article.Select(classid);
        }
        else
        {
            articlelist = Article.Select();
        }
        grid_ArticleList.DataSource = articlelist;
        grid_ArticleList.DataBind();
        // Page changes rebind the DataSource set above, so paging depends on Page_Load binding the
        // list on every request, postbacks included.
        grid_ArticleList.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(grid_ArticleList_PageIndexChanged);
    }

    protected void grid_ArticleList_PageIndexChanged(object sender, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
    {
        ((System.Web.UI.WebControls.DataGrid)sender).CurrentPageIndex = e.NewPageIndex;
        ((System.Web.UI.WebControls.DataGrid)sender).DataBind();

    }

    protected void DeleteItem()
    {
        string msg = "";
        // A missing ID gives 0, which skips the delete. msg stays empty and the label stays
        // hidden.
        int id = Convert.ToInt32(Request.QueryString["ID"]);
        if (id > 0)
        {
            if (Article.Delete(id))
            {
                msg = "已成功删除ID为" + id.ToString() + "的文章！";
            }
            else
            {
                msg = "删除失败，请稍后重试！或联系cms-vendor.example。";
            }
        }

        if (msg.Length > 0)
        {
            lbl_result.Visible = true;
            lbl_result.Text = msg;
        }
    }
}

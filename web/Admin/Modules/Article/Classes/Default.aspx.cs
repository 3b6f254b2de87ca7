/*
 * Lists article classes in a paged grid and can delete one class when asked through the query
 * string. On the first load, an Action of "delitem" deletes the class given by ID before the grid
 * is bound, so the listing no longer includes it. The grid shows the subtree below ParentID,
 * defaulting to 0, while its virtual item count comes from the whole tree. GetParentClassLinks
 * builds breadcrumb HTML for a class, and the page-change handler rebinds the grid from the same
 * ParentID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

using Lorvanex.Objects;

public class Admin_Modules_Article_Classes_Default : System.Web.UI.Page
{
    protected Label lbl_result;
    protected DataGrid grid_List;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string action = Request.QueryString["Action"];
            if (action != null && action.Length != 0)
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
            int parentid = 0;
            if (Request.QueryString["ParentID"] != null && Request.QueryString["ParentID"].Length > 0)
            {
                parentid = Convert.ToInt32(Request.QueryString["ParentID"]);
            }

            //绑定列表
            this.grid_List.DataSource = this.GetChildClass(parentid);
            // The count comes from the full tree under 0, not from the bound subtree, so paging
            // reflects every class.
            this.grid_List.VirtualItemCount = this.GetChildClass(0).Count;
            this.grid_List.DataBind();
        }
        //添加控件事件
        this.grid_List.PageIndexChanged += new DataGridPageChangedEventHandler(grid_List_PageIndexChanged);
    }
    /// <summary>
    /// A missing ID converts to 0, so nothing is deleted and no message is shown. The result label
    /// is set only when a delete was attempted.
    /// </summary>
    protected void DeleteItem()
    {
        string msg = "";
        int id = Convert.ToInt32(Request.QueryString["ID"]);
        if (id > 0)
        {
            if (ArticleClass.Delete(id) == true)
            {
                msg = "已成功删除ID为" + id.ToString() + "的文章分类！";
            }
            else
            {
                msg = "删除失败，请稍后重试！或联系LorvaNex.example。";
            }
        }
        if (msg.Length > 0)
        {
            this.lbl_result.Visible = true;
            this.lbl_result.Text = msg;
        }
    }
    protected List<ArticleClassModel> GetChildClass(int parentid)
    {
        List<ArticleClassModel> returnmodels = new List<ArticleClassModel>();
        ArticleClassModel[] models = ArticleClass.Select(parentid);
        if (models != null && models.Length > 0)
        {
            foreach (ArticleClassModel model in models)
            {
                returnmodels.Insert(returnmodels.Count, model);
                returnmodels.InsertRange(returnmodels.Count, GetChildClass(model.ID));
            }
        }
        models = null;
        return returnmodels;
    }
    /// <summary>
    /// Builds the breadcrumb by recursing up to the root and appending each level after its
    /// ancestors. Recursion stops when a lookup gives a non-positive ID, for example for 0. For
    /// class 5 whose parent is 2, whose parent is 0, the output is the base-class link, then 2,
    /// then 5, each joined by an arrow.
    /// </summary>
    protected string GetParentClassLinks(int parentid)
    {
        string returnurl = "";
        ArticleClassModel model = ArticleClass.SelectSingle(parentid);
        if (model.ID > 0)
        {
            returnurl = GetParentClassLinks(model.ParentID) + "&nbsp;-&gt; <a href=\"?ParentID=" + model.ID + "\">" + model.Name + "</a>";
        }
        else
        {
            returnurl = "<a href=\"?ParentID=0\">基分类</a>";
        }

        return returnurl;
    }
    /// <summary>
    /// Convert.ToInt32 returns 0 for a missing ParentID, so paging without that parameter shows the
    /// whole tree.
    /// </summary>
    protected void grid_List_PageIndexChanged(object sender, DataGridPageChangedEventArgs e)
    {
        ((DataGrid)sender).CurrentPageIndex = e.NewPageIndex;
        ((DataGrid)sender).DataSource = GetChildClass(Convert.ToInt32(Request.QueryString["ParentID"]));
        ((DataGrid)sender).DataBind();
    }
}

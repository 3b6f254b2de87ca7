/*
 * Lists product classes in a paged DataGrid. On the first request it runs the delete action when
 * Action is "delitem", then binds every descendant of ParentID (root 0 by default), flattened
 * depth-first by GetChildClass. GetParentClassLinks builds an HTML breadcrumb by walking from a
 * class up to the root. Page changes rebind the grid using the ParentID from the query string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Linq.Expressions;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Lorvanex.Objects;
public partial class Admin_Modules_Product_ProductClass_Default : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{
		if (!IsPostBack)
		{
			string _action = Request.QueryString["Action"] ;
			if (_action != null && _action.Length > 0)
			{
				// Lower-casing makes the match case-insensitive; any other action value is
				// ignored.
				switch (_action.ToLower())
				{
					case "delitem":
						// Runs before binding, so the grid already reflects the deletion.
						this.DeleteItem();
						break;
				}
			}
			int _parentid = 0;
			if (Request.QueryString["ParentID"] != null && Request.QueryString["ParentID"].Length > 0)
			{
				// Convert.ToInt32 throws on non-numeric text.
				_parentid = Convert.ToInt32(Request.QueryString["ParentID"]);
			}
			this.grid_PageList.DataSource = this.GetChildClass(_parentid);
			// The count comes from the whole tree under the root, not from the list bound above.
			this.grid_PageList.VirtualItemCount = this.GetChildClass(0).Count;
			this.grid_PageList.DataBind();
		}
		// Wired on every request so that a page-change postback reaches the handler.
		this.grid_PageList.PageIndexChanged += new DataGridPageChangedEventHandler(this.grid_PageList_PageIndexChanged);
	}

	protected void DeleteItem()
	{
		string _msg = "";
		// A missing ID becomes 0 through Convert.ToInt32(null), so nothing is deleted and no
		// message is set.
		int _id = Convert.ToInt32(Request.QueryString["ID"]);
		if (_id > 0)
		{
			if (ProductClass.Delete(_id))
			{
				_msg = "已成功删除ID为" + _id.ToString() + "的产品分类！";
			}
			else
			{
				_msg = "删除失败，请稍后重试！或联系LorvaNex.example。";
			}
		}
		if (_msg.Length > 0)
		{
			this.lbl_result.Visible = true;
			this.lbl_result.Text = _msg;
		}
	}
	/// <summary>
	/// Depth-first preorder: each class is followed by all its descendants; an empty or null Select
	/// result adds nothing.
	/// </summary>
	protected List<ProductClassModel> GetChildClass(int parentid)
	{
		List<ProductClassModel> _arr = new List<ProductClassModel>();
		ProductClassModel[] _pclist = ProductClass.Select(parentid);
		if (_pclist != null && _pclist.Length > 0)
		{
			foreach (ProductClassModel _productclass in _pclist)
			{
				_arr.Insert(_arr.Count, _productclass);
				_arr.InsertRange(_arr.Count, GetChildClass(_productclass.ID));
			}
		}
		_pclist = null;
		return _arr;
	}
	/// <summary>
	/// Recursion prepends the ancestors and ends at an ID that SelectSingle returns as 0 or less.
	/// For example, class 5 under 2 under 0 gives the root link, then "-&gt; 2", then "-&gt; 5",
	/// each name HTML-encoded.
	/// </summary>
	protected string GetParentClassLinks(int parentid)
	{
		string _returnstr = "";
		ProductClassModel _productclass = ProductClass.SelectSingle(parentid);
		if (_productclass.ID > 0)
		{
			_returnstr = GetParentClassLinks(_productclass.ParentID) + "&nbsp;-&gt; <a href=\"?ParentID=" + _productclass.ID + "\">" + HttpUtility.HtmlEncode(_productclass.Name) + "</a>";
		}
		else
		{
			_returnstr = "<a href=\"?ParentID=0\">基分类</a>";
		}
		return _returnstr;
	}
	protected void grid_PageList_PageIndexChanged(object sender, DataGridPageChangedEventArgs e)
	{
		((DataGrid)sender).CurrentPageIndex = e.NewPageIndex;
		((DataGrid)sender).DataSource = GetChildClass(Convert.ToInt32(Request.QueryString["ParentID"]));
		((DataGrid)sender).DataBind();
	} 
}

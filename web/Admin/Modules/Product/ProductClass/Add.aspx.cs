/*
 * Collects a new product class from the form, saves it through ProductClass.Add, and on a positive
 * returned ID stores a detail-page link in link and shows the redirect panel. On failure it asks
 * ProductClass.CheckExistNameOrPathName whether the name or path name clashes, to choose between
 * two messages that embed the HTML-encoded name. On the first request the parent drop-down is
 * filled with every class as an indented tree, taken from the depth-first list that GetChildClass
 * builds.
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
public partial class Admin_Modules_Product_ProductClass_Add : System.Web.UI.Page
{
	/// <summary>
	/// Null until an add succeeds, then a relative detail URL; for example, new ID 42 gives
	/// "./Detail.Aspx?ID=42".
	/// </summary>
	public string link;

	protected void Page_Load(object sender, EventArgs e)
	{
		// Attached on every request, including postbacks, so the Command event raised after
		// Page_Load reaches the handler.
		this.btn_Submit.Command += new CommandEventHandler(this.btn_Submit_Command);

		if (!IsPostBack)
		{
			// Filled only on the first request; view state keeps the items, so SelectedValue is
			// still available on postback.
			LoadClassList(this.lst_ClassID, 0);
		}
	}
    protected void btn_Submit_Command(Object sender, CommandEventArgs e)
    {
        ProductClassModel pc = new ProductClassModel();
        pc.Name = this.txt_Name.Text;
        pc.PathName = this.txt_PathName.Text;
        pc.Description = this.txt_Description.Text;
        pc.Keywords = this.txt_Keywords.Text;
        // Convert.ToInt32 throws on empty or non-numeric text.
        pc.OrderBy = Convert.ToInt32(this.txt_OrderBy.Text);
        pc.ParentID = Convert.ToInt32(this.lst_ClassID.SelectedValue);

		pc = ProductClass.Add(pc);

		// A positive ID on the returned model is what marks success.
		if (pc.ID > 0)
		{
			this.link = "./Detail.Aspx?ID=" + pc.ID.ToString();
			this.pan_redirect.Visible = true;
		}
		else
		{
			if (ProductClass.CheckExistNameOrPathName(pc.ID, pc.ParentID, pc.Name, pc.PathName))
				DisplayMessage(true, "添加产品分类：" + HttpUtility.HtmlEncode(pc.Name) + "　失败，包含同类名称或路径名!");
			else
				DisplayMessage(true, "添加产品分类：" + HttpUtility.HtmlEncode(pc.Name) + "　失败，未知错误!");
		}
    } 
	protected void LoadClassList(DropDownList list, int selected)
	{
		list.Items.Clear();
		List<ProductClassModel> _pclist = GetChildClass(0);
		// One prefix per drop-down index: index 0 for the root item, then one per class.
		string[] _indent = new string[_pclist.Count + 1];
		list.Items.Add(new ListItem("基分类","0"));
		_indent[0] = "";
		foreach (ProductClassModel _productclass in _pclist)
		{
			// The parent's item already exists because parents come before their children. Its
			// prefix has dashes turned into spaces, then " |-" is appended: root "" gives " |-", a
			// child gets " |  |-", and a grandchild gets " |  |  |-".
			_indent[list.Items.Count] = _indent[list.Items.IndexOf(list.Items.FindByValue(_productclass.ParentID.ToString()))].Replace("-"," ") + " |-";
			ListItem _li = new ListItem(_indent[list.Items.Count] + _productclass.Name,_productclass.ID.ToString());
			list.Items.Add(_li);
			_li = null;
		}
		_indent = null;
		_pclist.Clear();
	}
	/// <summary>
	/// Depth-first preorder: each class is followed directly by all of its descendants. One Select
	/// call is made per class, and a null or empty result ends that branch.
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
	protected void DisplayMessage(bool displayeditor, string msg)
	{
		// Passing false hides the form and leaves only the message visible.
		this.pan_editor.Visible = displayeditor;
		this.pan_message.Visible = true;
		this.lbl_message.Text = msg;
	}
}

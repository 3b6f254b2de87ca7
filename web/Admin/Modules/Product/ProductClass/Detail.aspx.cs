/*
 * Edits an existing product class identified by the ID in the query string. On the first request
 * it loads the class and fills the form, the hidden ID and the parent drop-down; an unknown or
 * non-positive ID instead shows a message with the editor hidden. On submit, the hidden ID must
 * equal the query ID; the stored class is then reloaded, overwritten with the form values and
 * passed to Update. Apart from the early returns, the form is afterwards refilled from storage.
 * The drop-down disables the class itself and its whole subtree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Linq.Expressions;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Lorvanex.Objects;
public partial class Admin_Modules_Product_ProductClass_Detail : System.Web.UI.Page
{
	private int id;
	protected void Page_Load(object sender, EventArgs e)
	{
		this.btn_Submit.Command += new CommandEventHandler(this.btn_Submit_Command);
		// Parsed on every request, before the postback check, so the submit handler can compare
		// it; a missing ID becomes 0.
		this.id = Convert.ToInt32(Request.QueryString["ID"]);
		if (!IsPostBack)
		{
			if (this.id > 0)
			{
				ProductClassModel pc = ProductClass.SelectSingle(this.id);
				if (pc.ID > 0)
					LoadData(pc);
				else
					DisplayMessage(false, "未找到要编辑的分类!");
			}
			else
			{
				DisplayMessage(false, "未能获取到正确的分类ＩＤ值!");
			}
		}

	}

	protected void btn_Submit_Command(Object sender, CommandEventArgs e)
	{
		int hdid = Convert.ToInt32(this.hid_ID.Value);
		// LoadData set the hidden value; a mismatch stops the handler before anything is read or
		// written.
		if (hdid != this.id)
		{
			DisplayMessage(false, "ＩＤ值不匹配!");
			return;
		}
		// Starts from the stored record, so any fields that are not on the form keep their stored
		// values.
		ProductClassModel pc = ProductClass.SelectSingle(this.id);
		pc.Name = this.txt_Name.Text;
		pc.PathName = this.txt_PathName.Text;
		pc.ID = Convert.ToInt32(this.hid_ID.Value);
		pc.Description = this.txt_Description.Text;
		pc.Keywords = this.txt_Keywords.Text;
		// Empty order text keeps the stored OrderBy.
		if (this.txt_OrderBy.Text.Length > 0)
		{
			pc.OrderBy = Convert.ToInt32(this.txt_OrderBy.Text);
		}
		pc.ParentID = Convert.ToInt32(this.lst_ClassID.SelectedValue);
		// Only a direct self-parent is rejected here; descendants are already disabled in the
		// drop-down.
		if (pc.ID == pc.ParentID)
		{
			DisplayMessage(true, "不能选择自己为上级分类!");
			return;
		}

		if (ProductClass.Update(pc))
			DisplayMessage(true, "已成功编辑产品分类：" + HttpUtility.HtmlEncode(pc.Name) + "!");
		else 
		{
			// Tells a name clash apart from other failures; the clash message adds the parent's
			// "name" column.
			if (ProductClass.CheckExistNameOrPathName(pc.ID, pc.ParentID, pc.Name, pc.PathName))
				DisplayMessage(true, "编辑产品分类：" + HttpUtility.HtmlEncode(pc.Name) + "　失败，分类“" + HttpUtility.HtmlEncode(Convert.ToString(ProductClass.GetColumnValue(pc.ParentID, "name"))) + "”下已存在同名分类!");
			else
				DisplayMessage(true, "编辑产品分类：" + HttpUtility.HtmlEncode(pc.Name) + "　失败，未知错误!");
		}
		// Rebuilds the form and the tree from storage after both success and failure.
		LoadData(ProductClass.SelectSingle(this.id));
	}
	protected void LoadData(ProductClassModel productclass)
	{
		this.pan_editor.Visible = true;
		this.txt_Name.Text = productclass.Name;
		this.txt_PathName.Text = productclass.PathName;
		this.txt_Description.Text = productclass.Description;
		this.txt_Keywords.Text = productclass.Keywords;
		this.txt_OrderBy.Text = productclass.OrderBy.ToString();
		// Passes the class's own ID as excluded so that it cannot be chosen as its own parent.
		LoadClassList(this.lst_ClassID, productclass.ParentID, productclass.ID);
		this.hid_ID.Value = productclass.ID.ToString();
	}

	protected void DisplayMessage(bool displayeditor, string msg)
	{
		this.pan_editor.Visible = displayeditor;
		this.pan_message.Visible = true;
		this.lbl_message.Text = msg;
	}

	protected void LoadClassList(DropDownList list, int selected, int excluded)
	{
		list.Items.Clear();
		List<ProductClassModel> _pclist = GetChildClass(0);
		string[] _indent = new string[_pclist.Count + 1];
		list.Items.Add(new ListItem("基分类", "0"));
		_indent[0] = "";
		foreach (ProductClassModel _productclass in _pclist)
		{
			// Uses the same prefix scheme as the add page: the parent's prefix with dashes turned
			// into spaces, plus " |-".
			_indent[list.Items.Count] = _indent[list.Items.IndexOf(list.Items.FindByValue(_productclass.ParentID.ToString()))].Replace("-", " ") + " |-";
			ListItem _li = new ListItem(_indent[list.Items.Count] + _productclass.Name, _productclass.ID.ToString());
			// Each item copies its parent item's Enabled state. Because parents come first,
			// disabling class 5 also disables its child 8 and 8's child 12.
			_li.Enabled = list.Items.FindByValue(_productclass.ParentID.ToString()).Enabled;
			if (selected == _productclass.ID)
			{
				_li.Selected = true;
			}
			// 禁止选中当前分类为上级分类。
			if (_productclass.ID == excluded)
			{
				_li.Enabled = false;
			}
			list.Items.Add(_li);
			_li = null;
		}
		_indent = null;
		_pclist.Clear();
	}
	/// <summary>
	/// Depth-first preorder, the order that the prefix and Enabled inheritance in LoadClassList
	/// rely on.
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


}

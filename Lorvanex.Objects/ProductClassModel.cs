/*
 * Holds one product category record: its ID, name, sort order, parent ID, path strings, keywords,
 * description and attribute set. The constructor fills placeholder values, so a record that was
 * never loaded reads as ID -1 with "NotFound" text. GetValue turns a case-insensitive attribute
 * name into the matching property's value as a string. PathName builds a default from Name and ID
 * when unset and passes its result through a character filter from Lorvanex.Common.Functions on
 * every read.
 */
using System;
using Lorvanex.Common;

namespace Lorvanex.Objects
{
	/// <summary>
	/// 产品分类类
	/// </summary>
	public class ProductClassModel
	{		
		#region 变量
		private int id;
		private int orderby;
		private int parentid;
		private string name;
		private string pathname;
		private string path;
		private string description;
		private string keywords;
		private string attributeset;
		#endregion
		public ProductClassModel()
		{
			// Placeholder defaults: ID -1, "NotFound" strings, an empty AttributeSet and zero for
			// ParentID and OrderBy.
			ID = -1;
			Name = "NotFound";
			PathName = "NotFound";
            Path = ",0,";
			Keywords = "NotFound";
			Description = "NotFound";
            AttributeSet = "";
			ParentID = 0;
			OrderBy = 0;
		}
        public string GetValue(string attname)
        {
            string result = "";
            // Lowercasing lets "ID" and "Id" both match; a null attname throws here, and any
            // unmatched name, including "name", falls to the default and returns Name.
            switch (attname.ToLower())
            {
              case "id":
                    result = ID.ToString();
                    break;
               
                case "pathname":
                    // Reading PathName can also fill the pathname field as a side effect.
                    result = PathName.ToString();
                    break;
                case "path":
                    result = Path;
                    break;
                case "keywords":
                    result = Keywords;
                    break;
                case "description":
                    result = Description;
                    break;
                case "attributeset":
                    result = AttributeSet;
                    break;
                
                case "orderby":
                    result = OrderBy.ToString();
                    break;
                case "parentid":
                    result = ParentID.ToString();
                    break;
                default:
                    result = Name;
                    break;             
            }
            return result;
        }     
        #region 获取/设置 属性
        public int ID
		{
			get{return id;}
			set{id=value;}
		}
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
	    /// <summary>
        /// 路径名
        /// </summary>
        public string PathName
        {
            get
            {
                // Only reached if PathName was later set to null or empty; for example, Name
                // "Shoes" and ID 12 give "Shoes-12", which is stored and reused even if Name or ID
                // change afterward.
                if (pathname == null || pathname.Length < 1)
                {
                    this.pathname = Name + "-" + ID.ToString();
                }
                // The stored field keeps the unfiltered text; filtering is redone on each read.
                return Lorvanex.Common.Functions.FilterSpecialCharFromFileOrPathName(pathname);
            }
            set { this.pathname = value; }
        }
        /// <summary>
        /// 关键字
        /// </summary>
        public string Keywords
        {
            get { return keywords; }
            set { keywords = value; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        /// <summary>
        /// 路径
        /// </summary>
        public string Path
        {
            get { return path; }
            set { path = value; }
        }
        /// <summary>
        /// 属性集
        /// </summary>
        public string AttributeSet
        {
            get { return attributeset; }
            set { attributeset = value; }
        }

       
        /// <summary>
        /// 排序
        /// </summary>
        public int OrderBy
		{
			get{return orderby;}
			set{orderby=value;}
		}
        /// <summary>
        /// 父类ID
        /// </summary>
        public int ParentID
		{
			get{return parentid;}
			set{parentid=value;}
		}
		#endregion
	}
}

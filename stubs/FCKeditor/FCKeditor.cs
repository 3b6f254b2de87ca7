// Stand-in for the FCKeditor.Net rich-text editor control (FredCK.FCKeditorV2.FCKeditor), which is
// not to be had: the members that the Lorvanex editor pages use. It renders a textarea that holds
// Value and takes the posted text back on a post-back; ToolbarSet is kept and written as a class name.
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;

namespace FredCK.FCKeditorV2
{
    public class FCKeditor : Control, IPostBackDataHandler
    {
        public string Value
        {
            get { return (string)ViewState["Value"] ?? ""; }
            set { ViewState["Value"] = value; }
        }

        public string ToolbarSet
        {
            get { return (string)ViewState["ToolbarSet"] ?? "Default"; }
            set { ViewState["ToolbarSet"] = value; }
        }

        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
            Page.RegisterRequiresPostBack(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<textarea name=\"" + UniqueID + "\" id=\"" + ClientID + "\" class=\"fck " + HttpUtility.HtmlAttributeEncode(ToolbarSet)
                + "\" rows=\"15\" cols=\"80\">" + HttpUtility.HtmlEncode(Value) + "</textarea>");
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Value)
            {
                return false;
            }
            Value = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }
}

/*
 * Admin form for editing the site settings that SiteConfig exposes: the first request fills the
 * text boxes from SiteConfig, and a submit builds a new Config from them and passes it to
 * SiteConfigDB.Update. Template and Theme have no input fields, so their current SiteConfig values
 * are carried over. Control returns to LoadData after every save, so the form shows the stored
 * settings again.
 */
using System;
using Lorvanex.Objects;

public partial class Admin_Modules_Config_Default:System.Web.UI.Page
{
	protected System.Web.UI.WebControls.Label lbl_message;
	protected System.Web.UI.WebControls.Panel pan_message;
	
	protected System.Web.UI.WebControls.TextBox txt_MainDomain;
	protected System.Web.UI.WebControls.TextBox txt_CopyRight;
	protected System.Web.UI.WebControls.TextBox txt_Title;
	protected System.Web.UI.WebControls.TextBox txt_TitleExtends;
	protected System.Web.UI.WebControls.TextBox txt_Keywords;
	protected System.Web.UI.WebControls.TextBox txt_Description;
	
	protected System.Web.UI.WebControls.TextBox txt_FilePathBase;
	protected System.Web.UI.WebControls.TextBox txt_FilePathProductImages;
	protected System.Web.UI.WebControls.TextBox txt_FilePathProductThumbs;
	
	protected System.Web.UI.WebControls.TextBox txt_ProductThumbWidth;
	protected System.Web.UI.WebControls.TextBox txt_ProductThumbHeight;
	
	protected System.Web.UI.WebControls.TextBox txt_SmtpServer;
	protected System.Web.UI.WebControls.TextBox txt_SmtpAccount;
	protected System.Web.UI.WebControls.TextBox txt_SmtpPassword;
	protected System.Web.UI.WebControls.TextBox txt_SmtpSender;
	protected System.Web.UI.WebControls.TextBox txt_SmtpReplyTo;
	
	protected System.Web.UI.WebControls.Button btn_Submit;
	protected System.Web.UI.WebControls.Button btn_Cancel;
	protected System.Web.UI.WebControls.Panel pan_editor;
	
	protected void Page_Load(object sender, System.EventArgs e)
	{
		// Fields are filled only on the first request; refilling on postback would overwrite the
		// admin's edits before the submit handler reads them.
		if( ! IsPostBack )
		{
			LoadData();
		}
		
		// The handler is attached on every request, including postbacks, because event wiring does
		// not survive between requests, and Load runs before postback events are raised.
		this.btn_Submit.Command += new System.Web.UI.WebControls.CommandEventHandler(this.btn_Submit_Command);
	}
	
    protected void LoadData()
    {
		this.txt_CopyRight.Text = SiteConfig.Copyright;
		this.txt_Description.Text = SiteConfig.Description;
		this.txt_Keywords.Text = SiteConfig.Keywords;
		this.txt_MainDomain.Text = SiteConfig.MainDomain;
		this.txt_SmtpAccount.Text = SiteConfig.SmtpAccount;
		this.txt_SmtpPassword.Text = SiteConfig.SmtpPassword;
		this.txt_SmtpReplyTo.Text = SiteConfig.SmtpReplyTo;
		this.txt_SmtpSender.Text = SiteConfig.SmtpSender;
		this.txt_SmtpServer.Text = SiteConfig.SmtpServer;
		this.txt_Title.Text = SiteConfig.Title;
		this.txt_TitleExtends.Text = SiteConfig.TitleExtends;
		
		this.txt_FilePathBase.Text = SiteConfig.FilePathBase;
		this.txt_FilePathProductImages.Text = SiteConfig.FilePathProductImages;
		this.txt_FilePathProductThumbs.Text = SiteConfig.FilePathProductThumbs;
		
		// The integer settings are turned into text here and parsed back to integers on submit.
		this.txt_ProductThumbHeight.Text = SiteConfig.ProductThumbHeight.ToString();
		this.txt_ProductThumbWidth.Text = SiteConfig.ProductThumbWidth.ToString();
	}

	protected void btn_Submit_Command(object sender,System.Web.UI.WebControls.CommandEventArgs e)
	{
		Config config = new Config();
		
		config.Copyright = this.txt_CopyRight.Text;
		config.Description = this.txt_Description.Text;
		config.Keywords = this.txt_Keywords.Text;
		config.MainDomain = this.txt_MainDomain.Text;
		config.SmtpAccount = this.txt_SmtpAccount.Text;
		config.SmtpPassword = this.txt_SmtpPassword.Text;
		config.SmtpReplyTo = this.txt_SmtpReplyTo.Text;
		config.SmtpSender = this.txt_SmtpSender.Text;
		config.SmtpServer = this.txt_SmtpServer.Text;
		// Template and Theme are copied from the current settings so that saving the form leaves
		// them unchanged.
		config.Template = SiteConfig.Template;
		config.Theme = SiteConfig.Theme;
		config.Title = this.txt_Title.Text;
		config.TitleExtends = this.txt_TitleExtends.Text;
		
		config.FilePathBase = this.txt_FilePathBase.Text;
		config.FilePathProductImages = this.txt_FilePathProductImages.Text;
		config.FilePathProductThumbs = this.txt_FilePathProductThumbs.Text;
		
		// Convert.ToInt32 throws a FormatException for empty or non-numeric text and an
		// OverflowException for values outside the Int32 range, so the update is never reached.
		// For example, "120" becomes 120.
		config.ProductThumbHeight = Convert.ToInt32(this.txt_ProductThumbHeight.Text);
		config.ProductThumbWidth = Convert.ToInt32(this.txt_ProductThumbWidth.Text);
		
		// Update reports success as a bool; each outcome shows the message panel with its own
		// text.
		if( SiteConfigDB.Update( config ) )
		{
			this.pan_message.Visible = true;
			this.lbl_message.Text = "配置信息已更新！";
		}
		else
		{
			this.pan_message.Visible = true;
			this.lbl_message.Text = "配置信息更新失败！";
		}
		
		// Refills every field from SiteConfig so the form shows what SiteConfig returns after the
		// save attempt.
		this.LoadData();
	}
}

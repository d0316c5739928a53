/*
 * Edits per-language site information in App_Data/Website.xml through XmlProvider. Bind fills the
 * text boxes from the Info node whose Language matches the current site language. Save_Click
 * writes them back, creating an Info node under Doc when none matches, and is gated by the
 * "C_Website.aspx" role.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PelsaVio.Data;
using PelsaVio.Data.Xml;
using PelsaVio.Web;

public partial class manage_Website : System.Web.UI.Page
{
	///<summary>
	/// 页面初始化
	///</summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		Msg.Visible  = false;
		// Checked on every request, so Save stays disabled on postbacks too.
		if (!ManagerLogin.ValidateRole("C_Website.aspx"))
		{
			Save.Enabled = false;
		}
		if (!IsPostBack)
		{
			Bind();
		}
	}
	///<summary>
	/// 绑定站点信息
	///</summary>
	protected void Bind()
	{
		string siteLanguage = ManageSiteInfo.SiteLanguage();
		string path = Server.MapPath("~/App_Data/Website.xml");
		XmlProvider xml = new XmlProvider(path);
		DataRow dr = xml.ReadNode(string.Format("descendant::Info[Language={0}]",siteLanguage));
		// With no node for this language the boxes stay empty, and a save creates the node.
		if (dr != null)
		{
			WebsiteName.Text = (string)dr["WebsiteName"];
			WebsiteTitle.Text = (string)dr["WebsiteTitle"];
			KeyWords.Text = (string)dr["KeyWords"];
			Description.Text = (string)dr["Description"];
			CopyRight.Text = (string)dr["CopyRight"];
		}
	}
	/// <summary>
	/// 保存按纽点击执行
	/// </summary>
	protected void Save_Click(object sender, EventArgs e)
	{
		// The role is checked again at click time, not only through the disabled button.
		if (!ManagerLogin.ValidateRole("C_Website.aspx"))
		{
			Msg.CssClass = "errorMsg";
			Msg.Text = "您无此权限";
			Msg.Visible = true;
			return;
		}
		string siteLanguage = ManageSiteInfo.SiteLanguage();
		string path = Server.MapPath("~/App_Data/Website.xml");
		XmlProvider xml = new XmlProvider(path);
		// Pairs of element name and value; Language is stored too so the XPath below finds the
		// node on later reads.
		string[,] nodeList = 
		{
			{ "Language" , siteLanguage },
			{ "WebsiteName", WebsiteName.Text },
			{ "WebsiteTitle", WebsiteTitle.Text },
			{ "KeyWords", KeyWords.Text },
			{ "Description" , Description.Text },
			{ "CopyRight" , CopyRight.Text }
		};
		if (!xml.ValidateNode(string.Format("descendant::Info[Language={0}]",siteLanguage)))
		{
			xml.CreateNode("Doc","Info", nodeList);
		}
		else
		{
			xml.ChangeNode(string.Format("descendant::Info[Language={0}]",siteLanguage),nodeList);
		}
		Msg.Text = "站点信息配置更新成功！";
		Msg.Visible = true;
	}
}

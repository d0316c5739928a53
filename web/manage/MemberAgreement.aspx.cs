/*
 * Edits the member registration settings for the current site language: the agreement text and the
 * role ids given to guests and to registered members. Bind fills both role lists from the
 * memberRole table. It then selects the values stored in the MemberAgreement node of
 * App_Data/RegisterAgreement.xml whose Language matches. Save_Click writes the same four values
 * back, creating the node under Doc when none exists for that language.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using PelsaVio.Data;
using PelsaVio.Data.Xml;
using PelsaVio.Web;
public partial class manage_MemberAgreement : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Msg.Visible = false;
        // Checked on every request and before the first-load test, so a manager without the role
        // gets neither the data nor an enabled Save button.
        if (!ManagerLogin.ValidateRole("C_MemberAgreement.aspx"))
        {
            Save.Enabled = false;
            return;
        }
        if (!IsPostBack) //判断是否第一次加载
        {
            Bind();
        }
    }
    protected void Bind()
    {
        String SiteLanguage = ManageSiteInfo.SiteLanguage();
        DbFactory DbF = new DbFactory();
        IDb Db;
        Db = DbF.DriverDb();
        Db.Open();
        // Both lists bind to this one table, so they offer the same roles.
        DataTable MemberRoleDT = Db.DataTable("RoleId,[Title]", "memberRole", String.Format("SiteLanguage={0}",SiteLanguage), "");
        Db.Close();
        GuestRoleIdList.DataValueField = "RoleId";
        GuestRoleIdList.DataTextField = "Title";
        GuestRoleIdList.DataSource = MemberRoleDT;
        GuestRoleIdList.DataBind();

        RegMemberRoleIdList.DataValueField = "RoleId";
        RegMemberRoleIdList.DataTextField = "Title";
        RegMemberRoleIdList.DataSource = MemberRoleDT;
        RegMemberRoleIdList.DataBind();

        
        
        String Path=Server.MapPath("~/App_Data/RegisterAgreement.xml");
        XmlProvider XmlP = new XmlProvider(Path);
        
        DataRow AgreementRow = XmlP.ReadNode(String.Format("descendant::MemberAgreement[Language='{0}']",SiteLanguage));
        // When no node exists for this language, the controls keep their empty defaults.
        if (AgreementRow != null)
        {
            AgreementContent.Value = (String)AgreementRow["AgreementContent"];
            // The stored role ids must be among the listed roles, since ASP.NET throws when
            // SelectedValue has no matching item.
            GuestRoleIdList.SelectedValue = (String)AgreementRow["GuestRoleId"];
            RegMemberRoleIdList.SelectedValue = (String)AgreementRow["RegMemberRoleId"];

        }
       
    }
    protected void Save_Click(object sender, EventArgs e)
    {
        if (!ManagerLogin.ValidateRole("C_MemberAgreement.aspx"))
        {
            Msg.CssClass = "errorMsg";
            Msg.Text = "您无此权限";
            Msg.Visible = true;
            return;
        }

        String SiteLanguage = ManageSiteInfo.SiteLanguage();

        String Path=Server.MapPath("~/App_Data/RegisterAgreement.xml");
        XmlProvider XmlP = new XmlProvider(Path);
        // Name/value pairs that become the node's fields; Language is the field that the XPath
        // lookups match on.
        String[,] Attributes = new String[4,2] {
                {"Language",SiteLanguage},
                {"AgreementContent",AgreementContent.Value},
                {"RegMemberRoleId",RegMemberRoleIdList.SelectedValue},
                {"GuestRoleId",GuestRoleIdList.SelectedValue}
        };
        
        // Keeps one node per language: it updates the node when the lookup finds one and creates
        // it otherwise.
        if (!XmlP.ValidateNode(String.Format("descendant::MemberAgreement[Language='{0}']", SiteLanguage)))
        {
            XmlP.CreateNode("Doc", "MemberAgreement", Attributes);
        }
        else
        {
            XmlP.ChangeNode(String.Format("descendant::MemberAgreement[Language='{0}']", SiteLanguage), Attributes);
        }

        Msg.Text = "注册配置更新成功！";
        Msg.Visible = true;

        
    }

}

/*
 * Runs a two-step member sign-up. The first request fills the agreement, the sex list and the
 * breadcrumb, and shows step one. Validators check the captcha against Session["code"] and the
 * member name against the Member table. RegButton_Click then inserts the member, logs them in and
 * switches to step two, so the step state lives only in the two panels and their CSS classes.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PelsaVio.Web;
using PelsaVio.Data;

public partial class Register : System.Web.UI.Page
{
    #region PageInit（页面初始化）
    //自定义页面样式（主题）
    protected override void InitializeCulture()
    {
        UICulture = Website.GetUICulture();
    }

    //自定义Master页面（母板页）
    //Master页面的默认解析顺序：
    //Register.master → Page.master
    //在母板页中需要定义ContentPlaceHolderid="DetailContent"
    private void Page_PreInit(object sender, EventArgs e)
    {
        //第一级母板页
        string TempPath = string.Format("~/Master/{0}", Website.GetUICulture());
        string PageMasterFile = string.Format("{0}/Register.master", TempPath);
        if (FSO.FileValid(Server.MapPath(PageMasterFile)) == true)
        {
            MasterPageFile = PageMasterFile;
            return;
        }

        //第二级母板页
        PageMasterFile = string.Format("{0}/Page.master", TempPath);
        if (FSO.FileValid(Server.MapPath(PageMasterFile)) == true)
        {
            MasterPageFile = PageMasterFile;
            return;
        }

        //缺省母板页
        MasterPageFile = "~/Master/Default/Page.master";
    }
    #endregion

    #region PageLoad（页面加载）
    protected void Page_Load(object sender, EventArgs e)
    {
        // Bind adds list items, so running it only on the first request keeps the sex list from
        // duplicating and leaves the user's choices intact across postbacks.
        if (!IsPostBack)
        {
            Bind();
        }
        MaintainScrollPositionOnPostBack = true;
        // The title is set on every request, unlike the bound controls.
        this.Page.Title = string.Format("{0} - {1}", this.GetLocalResourceObject("SideRegTitle.Text").ToString(), Website.GetHtmlValue("WebsiteTitle"));
    }

    protected void Bind()
    {
        Agreement.Text = Website.GetMemberAgreementHtmlValue("AgreementContent");
        // The values "true" and "false" feed the Bit-typed Sex column on insert.
        ListItem ItemTrue = new ListItem(GetLocalResourceObject("SexList.Man").ToString(), "true");
        ListItem ItemFalse = new ListItem(GetLocalResourceObject("SexList.Woman").ToString(), "false");
        SexList.Items.Add(ItemTrue);
        SexList.Items.Add(ItemFalse);
        SexList.SelectedIndex = 0;
        string ChannelHomeURL;
        if (Website.IsURLRewriter() == true)
        {
            ChannelHomeURL = string.Format("index_{0}.{1}", Website.GetLanguage(), Website.HTMLExtension());
        }
        else
        {
            ChannelHomeURL = string.Format("Index.aspx?Language={0}", Website.GetLanguage());
        }
        SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>&gt;{2}", ChannelHomeURL, GetGlobalResourceObject("WebResourcesGlobal", "TopPageName"), GetLocalResourceObject("SideRegTitle.Text").ToString ());

        // Starts with Step1/StepPanel1 active and step two hidden; RegButton_Click flips these
        // after the insert.
        Step1.CssClass = "thisPanel";
        Step2.CssClass = "";
        StepPanel1.Visible = true;
        StepPanel2.Visible = false;
    }
    #endregion

    protected void CodeCustom_ServerValidate(object source, ServerValidateEventArgs args)
    {
        // Valid only when the typed text equals the code stored in Session["code"]. If no code is
        // stored, the session value is null and no typed string matches.
        if (args.Value == (string)Session["code"])
        {
            args.IsValid = true;
        }
        else
        {
            args.IsValid = false;
        }
    }

    protected void RegButton_Click(object sender, EventArgs e)
    {
        // Page.IsValid covers every validator, including the captcha and member-name checks, so
        // nothing is written unless all of them pass.
        if (IsValid == true)
        {
            DbFactory df = new DbFactory();
            IDb dc = df.DriverDb();
            dc.Open();
            // Each row holds the column name, value, type name and a length, with 0 where the type
            // has no size. The password is stored as its MD5 hash, and RoleId comes from the
            // member agreement settings.
            string[,] FieldSql = { { "MemberName", MemberName.Text, "NVarChar", "32" },
                                     { "Password", Function.MD5(Password.Text), "NVarChar", "32" },
                                     { "FullName", FullName.Text, "NVarChar", "32" },
                                     { "Sex", SexList.SelectedValue, "Bit", "0" },
                                     { "Email", Email.Text,"NVarChar","50" },
                                     { "Tel", Tel.Text, "NVarChar","32" },
                                     { "Fax", Fax.Text, "NVarChar","32" },
                                     { "Address", Address.Text, "NVarChar","100" },
                                     { "QQ", QQ.Text, "NVarChar","15" },
                                     { "Msn", Msn.Text,"NVarChar","50" },
                                     { "RegIp",Function.GetIP(), "NVarChar","32" },
                                     { "RegTime", DateTime.Now.ToString(), "dateTime","0" },
                                     { "SiteLanguage", Website.GetLanguage(), "int","0" },
                                     { "RoleId", Website.GetMemberAgreementHtmlValue("RegMemberRoleId"), "int","0" },
};
            dc.Insert("member", FieldSql);
            dc.Close();

            // Logs in with the plain password just entered; this runs after the insert, so the new
            // row already exists.
            MemberLogin.Login(MemberName.Text, Password.Text);
            Step1.CssClass = "";
            Step2.CssClass = "thisPanel";
            StepPanel1.Visible = false;
            StepPanel2.Visible = true;
        }
    }

    protected void MemberNameCustom_ServerValidate(object source, ServerValidateEventArgs args)
    {
        string Member_Name = args.Value.Trim();
        bool QueryStringValid;
        // Names must be up to 30 lower-case letters, digits or underscores; a name that fails this
        // check is rejected without touching the database.
        QueryStringValid = Strings.RegexValid(Member_Name, "^[a-z0-9_]{0,30}$");
        if (QueryStringValid == true) //验证通过
        {
            DbFactory df = new DbFactory();
            IDb dc = df.DriverDb();
            dc.Open();
            int MemberCount = dc.Scalar("count('MemberName')", "Member", string.Format("MemberName='{0}'", Member_Name));
            dc.Close();
            // Any existing row with this name, e.g. a count of 1, makes the name invalid; only a
            // count of 0 passes.
            if (MemberCount > 0)
            {
                args.IsValid = false;
            }
            else
            {
                args.IsValid = true;
            }
        }
        else
        {
            args.IsValid = false;
        }
    }

    protected void ExitButton_Click(object sender, EventArgs e)
    {
        // Leaves registration for the home page in the current language.
        Response.Redirect(string.Format("~/Index.aspx?Language={0}", Website.GetLanguage()));
    }
}

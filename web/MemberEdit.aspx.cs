/*
 * Lets a logged-in member view and update their own profile row in the member table. Page_PreInit
 * picks a master page for the current UI culture, and Page_Load sends visitors who fail the login
 * check back to the home page. On the first request, Bind fills the sex list, the breadcrumb and
 * the form fields from the row keyed by the session's member id. SaveButton_Click writes the
 * edited fields back to that row, keeping the stored password hash when the password box is left
 * empty.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PelsaVio.Data;
using Web = PelsaVio.Web;

public partial class MemberEdit : System.Web.UI.Page
{
    /// <summary>
    /// Setting UICulture at this stage, before controls are built, makes the later
    /// GetLocalResourceObject calls resolve against the site's chosen culture.
    /// </summary>
    protected override void InitializeCulture()
    {
        UICulture = Web.Website.GetUICulture();
    }

    /// <summary>
    /// The master file can only be assigned during PreInit. The search order for a culture value X
    /// is ~/Master/X/MemberEdit.master, then ~/Master/X/Page.master, then
    /// ~/Master/Default/Page.master.
    /// </summary>
    private void Page_PreInit(object sender, EventArgs e)
    {
        string masterPath = "~/Master/" + Web.Website.GetUICulture();
        string TemplateMaster = masterPath + "/MemberEdit.master";
        if (Web.FSO.FileValid(Server.MapPath(TemplateMaster)))
        {
            MasterPageFile = TemplateMaster;
        }
        else
        {
            //二级的Master
            TemplateMaster = masterPath + "/Page.master";
            if (Web.FSO.FileValid(Server.MapPath(TemplateMaster)))
            {
                MasterPageFile = TemplateMaster;
            }
            else
            {
                MasterPageFile = "~/Master/Default/Page.master";
            }
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        //权限判断
        if (!Web.MemberLogin.Validate())
        {
            Web.MemberLogin.Out();

            string url;
            // The home URL takes the rewritten form index_{language}.{extension} when URL
            // rewriting is on, and Index.aspx?Language={language} otherwise.
            if (Web.Website.IsURLRewriter())
            {
                url = "~/index_" + Web.Website.GetLanguage() + "." + Web.Website.HTMLExtension();
            }
            else
            {
                url = "~/Index.aspx?Language=" + Web.Website.GetLanguage();
            }
            
            // Redirect with its default arguments ends the request, so anonymous visitors never
            // reach Bind below.
            HttpContext.Current.Response.Redirect(url);
        }

        if (!IsPostBack)
        {
            // Binding only on the first request keeps the member's postback edits from being
            // overwritten by database values. It also stops the two sex items from being added
            // again on every postback.
            Bind();
        }
        
        this.MaintainScrollPositionOnPostBack = true;
        
        // The message is hidden on every load. SaveButton_Click runs after Page_Load and shows it
        // again once a save succeeds.
        Message.Visible = false;
        Page.Title = GetLocalResourceObject("MemberEditPage.Title").ToString() + " - " + Web.Website.GetHtmlValue("WebsiteTitle");
    }

    protected void Bind()
    {
        // The values "true" and "false" match the lowercased text of the Sex column, so a stored
        // True becomes "true" and selects this item.
        ListItem li1 = new ListItem(GetLocalResourceObject("SexList.Man").ToString(), "true");
        ListItem li2 = new ListItem(GetLocalResourceObject("SexList.Woman").ToString(), "false");
        SexList.Items.Add(li1);
        SexList.Items.Add(li2);

        string homeUrl;
        if (Web.Website.IsURLRewriter())
        {
            homeUrl = "index_" + Web.Website.GetLanguage() + "." + Web.Website.HTMLExtension();
        }
        else
        {
            homeUrl = "Index.aspx?Language=" + Web.Website.GetLanguage() + "";
        }
        SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>&gt;{2}", homeUrl, GetGlobalResourceObject("WebResourcesGlobal", "TopPageName").ToString(), GetLocalResourceObject("MemberEditPage.Title").ToString());

        DbFactory df = new DbFactory();
        IDb db = df.DriverDb();
        db.Open();
        // The direct string casts below expect each of these columns to hold a string value; a
        // DBNull would throw InvalidCastException.
        DataRow dr = db.TopRow("*", "member", "memberId=" + (string)Session["memberId"], "");
        db.Close();

        MemberName.Text = (string)dr["MemberName"];
        FullName.Text = (string)dr["FullName"];
        SexList.SelectedValue = (dr["Sex"]).ToString().ToLower();
        Email.Text = (string)dr["Email"];
        Tel.Text = (string)dr["Tel"];
        Fax.Text = (string)dr["Fax"];
        Address.Text = (string)dr["Address"];
        QQ.Text = (string)dr["QQ"];
        Msn.Text = (string)dr["Msn"];
    }

    protected void SaveButton_Click(object sender, EventArgs e)
    {
        // IsValid holds the results of the validators, which ASP.NET runs before this click
        // handler fires.
        if (IsValid)
        {
            string newPassword = Password.Text;
            DbFactory df = new DbFactory();
            IDb db = df.DriverDb();
            db.Open();
            string passwordHash;
            // An empty password box means the member keeps the current password. In that case the
            // stored hash is read back and written unchanged.
            if (newPassword != "" && newPassword != null)
            {
                passwordHash = Web.Function.MD5(newPassword);
            }
            else
            {
                DataRow dr = db.TopRow("Password", "member", "memberId=" + (string)Session["MemberId"], "");
                passwordHash = (string)dr["Password"];
            }
            // Each row lists the column, the value, the SQL type and the size. The Bit column for
            // Sex passes "0" as its size.
            string[,] fd = 
                        {
                            {"Password", passwordHash, "NVarChar", "32"},
                            {"FullName", FullName.Text, "NVarChar", "32"},
                            {"Sex", SexList.SelectedValue, "Bit", "0"},
                            {"Email", Email.Text, "NVarChar", "50"},
                            {"Tel", Tel.Text, "NVarChar", "32"},
                            {"Fax", Fax.Text, "NVarChar", "32"},
                            {"Address", Address.Text, "NVarChar", "100"},
                            {"QQ", QQ.Text, "NVarChar", "15"},
                            {"Msn", Msn.Text, "NVarChar", "50"}
                        };
            db.Update("Member", fd, "MemberId =" + (string)Session["MemberId"]);
            db.Close();
            Message.Visible = true;
        }
    }


    /// <summary>
    /// Rejects the name if any member row already uses it. Single quotes are doubled for the SQL
    /// literal, so O'Neil becomes 'O''Neil'.
    /// </summary>
    protected void MemberNameCustom_ServerValidate(object source, ServerValidateEventArgs args)
    {
        //用户名检测

        DbFactory df = new DbFactory();
        IDb db = df.DriverDb();
        db.Open();
        int count = db.Scalar("count('MemberName')", "Member", "MemberName='" + args.Value.Replace("'", "''") + "'");
        db.Close();
        if (count > 0)
        {
            args.IsValid = false;
        }
        else
        {
            args.IsValid = true;
        }
    }

    protected void ExitButton_Click(object sender, EventArgs e)
    {
        // This always targets the non-rewritten home URL, whatever the URL rewriter setting is.
        Response.Redirect("~/Index.aspx?Language=" + Web.Website.GetLanguage() + "");
    }
}

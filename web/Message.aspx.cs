/*
 * Builds a guestbook-style message form from a messageConfig row chosen by the FileName query
 * value and stores posted messages in the message table. Page_PreInit picks the master page, and
 * Page_Load calls Bind on every request. Bind sets the title and links, creates one text box per
 * configured field with its validators, and decides which panel shows from the menu's role key.
 * Because those controls are rebuilt on each postback before click events run, SubmitButton_Click
 * can validate them and read them back through MessageTable.FindControl.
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
using FredCK.FCKeditorV2;
using Web = PelsaVio.Web;

public partial class Message : System.Web.UI.Page
{
    /// <summary>
    /// Setting UICulture here, before controls load, makes the local and global resource lookups in
    /// Bind use the site's culture.
    /// </summary>
    protected override void InitializeCulture()
    {
        UICulture = Web.Website.GetUICulture();
    }

    private void Page_PreInit(object sender, EventArgs e)
    {
        // The master is tried from most to least specific: a per-FileName template for the current
        // language, then Message.master, then Page.master in the culture folder, and finally the
        // Default folder's Page.master.
        string FileName = (Request.QueryString["FileName"] ?? "").Trim();
        string Language = Web.Website.GetLanguage();
        string MasterPath = "~/Master/" + Web.Website.GetUICulture();
        // For FileName "guest" and language 1 this gives "~/Master/<culture>/guest-4_1.master".
        string TemplateMaster = MasterPath + "/" + FileName + "-4_" + Language + ".master";

        if (Web.FSO.FileValid(Server.MapPath(TemplateMaster)))
        {
            this.MasterPageFile = TemplateMaster;
        }
        else
        {
            //二级的Master
            TemplateMaster = MasterPath + "/Message.master";
            if (Web.FSO.FileValid(Server.MapPath(TemplateMaster)))
            {
                this.MasterPageFile = TemplateMaster;
            }

            else
            {
                TemplateMaster = MasterPath + "/Page.master";
                if (Web.FSO.FileValid(Server.MapPath(TemplateMaster)))
                {
                    this.MasterPageFile = TemplateMaster;
                }
                else
                {
                    this.MasterPageFile = "~/Master/Default/Page.master";
                }
            }
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        this.MaintainScrollPositionOnPostBack = true;
        // Bind runs on postbacks too, so the dynamic text boxes and validators exist again when
        // posted values and the submit handler need them.
        Bind();

    }
    protected void Bind()
    {
        string FileName = (Request.QueryString["FileName"] ?? "").Trim();
        // The pattern allows no quote characters, so FileName can be placed inside the quoted
        // condition text used below; anything else skips the whole bind.
        if (Web.Strings.RegexValid(FileName, "^[a-z0-9_]{0,30}$"))    //只允许小写字母、数字和下划线，最多30个字符
        {
            if (Web.Website.IsURLRewriter())
            {
                // With rewriting on, FileName "guest" and language 1 give "guest-4_1." plus the
                // site extension for the form and "guest-L4_1." plus the extension for the list.
                AddMessage.NavigateUrl = string.Format("{0}-4_{1}.{2}", FileName, Web.Website.GetLanguage(), Web.Website.HTMLExtension());
                MessageList.NavigateUrl = string.Format("{0}-L4_{1}.{2}", FileName, Web.Website.GetLanguage(), Web.Website.HTMLExtension());
            }
            else
            {
                AddMessage.NavigateUrl = string.Format("~/Message.aspx?FileName={0}&Language={1}", FileName, Web.Website.GetLanguage());
                MessageList.NavigateUrl = string.Format("~/MessageList.aspx?FileName={0}&Language={1}", FileName, Web.Website.GetLanguage());
            }
            
            DbFactory df = new DbFactory();
            IDb db = df.DriverDb();
            db.Open();
            // With no matching config row, the else branch hides both panels, so no form is
            // offered.
            DataRow dr = db.TopRow("*", "messageConfig", "FileName='" + FileName + "' AND SiteLanguage=" + Web.Website.GetLanguage() + " ", "");
            if (dr != null)
            {
                string MenuName = (string)dr["MenuName"];
                Page.Title = MenuName + " - " + Web.Website.GetHtmlValue("WebsiteTitle");

                SideMenuTitle.Text = MenuName;
                PageMainContentTitle.Text = MenuName;

                // The field count is kept in a hidden field so the submit handler knows how many
                // text boxes to read after a postback.
                int fieldCount = Convert.ToInt32((string)dr["FieldNum"]);
                FieldNum.Value = fieldCount.ToString();
                MenuId.Value = (string)dr["MenuId"];

                // Secrecy value "2" hides the list link but still allows posting.
                if ((string)dr["Secrecy"] == "2")
                {
                    MessageListLi.Visible = false;  //隐藏列表链接
                }

                // Each field i uses the row columns Field{i}, Required{i}, RegularExpression{i}
                // and RegularExpressionMsg{i}, and the same names become the control IDs.
                for (int i = 0; i < fieldCount; i++)
                {
                    TableRow row = new TableRow();
                    TableCell cell0 = new TableCell();
                    TableCell cell1 = new TableCell();

                    string fieldNameId = "Field" + i.ToString();
                    string required = "Required" + i.ToString();
                    string reg = "RegularExpression" + i.ToString();
                    string regMsg = "RegularExpressionMsg" + i.ToString();

                    TextBox txb = new TextBox();
                    txb.ID = fieldNameId;
                    cell1.Controls.Add(txb);

                    string textAll = "";

                    textAll = (string)dr[fieldNameId] + GetLocalResourceObject("Colon.Text");
                    //设置是否为必填项
                    if (Convert.ToBoolean((string)dr[required]))
                    {
                        RequiredFieldValidator rfv = new RequiredFieldValidator();
                        rfv.ID = required;
                        rfv.Display = ValidatorDisplay.Dynamic;
                        rfv.ControlToValidate = fieldNameId;
                        rfv.ErrorMessage = GetLocalResourceObject("RequiredFieldValidator.ErrorMessage").ToString();
                        cell1.Controls.Add(rfv);
                        // Required fields get the required label placed before the field caption.
                        textAll = string.Format("<span class=\"requiredLabel\">{0}</span>{1}", GetLocalResourceObject("RequiredLabel.Text"), textAll);
                    }
                    //设置是否需要检查正则表达式
                    if (((string)dr[reg]) != null && !((string)dr[reg] == ""))
                    {
                        // The error text comes from the config row, not from the resources.
                        RegularExpressionValidator rev = new RegularExpressionValidator();
                        rev.ID = reg;
                        rev.ControlToValidate = fieldNameId;
                        rev.ErrorMessage = (string)dr[regMsg];
                        rev.Display = ValidatorDisplay.Dynamic;
                        rev.ValidationExpression = (string)dr[reg];
                        cell1.Controls.Add(rev);
                    }

                    cell0.Text = textAll;
                    row.Cells.Add(cell0);
                    row.Cells.Add(cell1);
                    // Rows are inserted from position 1, so the table's first row stays on top;
                    // with three fields the new rows land at 1, 2 and 3 in field order.
                    MessageTable.Rows.AddAt(i + 1, row);
                }

                //SiteMapPath
                string MenuUrl;
                if (Web.Website.IsURLRewriter())
                {
                    MenuUrl = string.Format("index_{0}.{1}", Web.Website.GetLanguage(), Web.Website.HTMLExtension());
                }
                else
                {
                    MenuUrl = string.Format("Index.aspx?Language={0}", Web.Website.GetLanguage());
                }
                SiteMapPath.Text = string.Format("<a href=\"{0}\" >{1}</a>&gt;{2}", MenuUrl, GetGlobalResourceObject("WebResourcesGlobal", "TopPageName"), MenuName);

                PlealseLogin.Text = GetGlobalResourceObject("WebResourcesGlobal", "PlealseLoginText").ToString();

                //权限验证
                DataRow drMenu = db.TopRow("Encrypt", "menu", "MenuId=" + (string)dr["MenuId"], "");
                // For MessageConfigId 7 the key is "4_7_b".
                string enkey = "4_" + (string)dr["MessageConfigId"] + "_b";  //4_编号_留言操作（b,添加留言）
                // When the check passes, NoLoginPanel is shown and LoginPanel hidden; otherwise
                // both keep their markup visibility.
                if (Web.MemberLogin.RoleValidate((string)drMenu["Encrypt"], enkey))
                {
                    NoLoginPanel.Visible = true;
                    LoginPanel.Visible = false;
                }

            }
            else
            {
                NoLoginPanel.Visible = false;
                LoginPanel.Visible = false;
            }
            db.Close();
        }

    }

    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        // IsValid includes the validators Bind created during this postback's Page_Load.
        if (IsValid)
        {
            int fieldCount = Convert.ToInt32(FieldNum.Value);
            // The table always receives Field0 to Field14; with fieldCount 4, slots 0 to 3 hold
            // text and 4 to 14 get empty strings.
            string[] fieldValue = new string[15];

            for (int i = 0; i < 15; i++)
            {
                if (i < fieldCount)
                {
                    // The ID "Field" plus i matches the ID given to each text box in Bind.
                    TextBox txb = (TextBox) MessageTable.FindControl("Field" + i.ToString());
                    fieldValue[i] = txb.Text;
                }
                else
                {
                    fieldValue[i] = "";
                }
            }


            // Visitors who are not logged in are stored with MemberId "0".
            string MemberId = "0";
            if (Web.MemberLogin.Validate())
            {
                MemberId = (string)Session["MemberId"];
            }

            DbFactory df = new DbFactory();
            IDb db = df.DriverDb();
            db.Open();
            // Each row lists column name, value, type name and a fourth value, which is "0"
            // throughout here.
            string[,] fd = { 
                            {"MenuId",MenuId.Value,"NVarChar","0"},
                            {"Title",MessageTitle.Text,"NVarChar","0"},
                            {"MessageContent",MessageContent.Text.Trim('\n', '\r').Replace("\r\n","<br />"),"NVarChar","0"},
                            {"AddTime",DateTime.Now.ToString(),"DateTime","0"},
                            {"AddIp",Web.Function.GetIP(),"NVarChar","0"},
                            {"Answer","","NVarChar","0"},
                            {"MemberId", MemberId, "int", "0"},
                            {"Field0",fieldValue[0],"NVarChar","0"},
                            {"Field1",fieldValue[1],"NVarChar","0"},
                            {"Field2",fieldValue[2],"NVarChar","0"},
                            {"Field3",fieldValue[3],"NVarChar","0"},
                            {"Field4",fieldValue[4],"NVarChar","0"},
                            {"Field5",fieldValue[5],"NVarChar","0"},
                            {"Field6",fieldValue[6],"NVarChar","0"},
                            {"Field7",fieldValue[7],"NVarChar","0"},
                            {"Field8",fieldValue[8],"NVarChar","0"},
                            {"Field9",fieldValue[9],"NVarChar","0"},
                            {"Field10",fieldValue[10],"NVarChar","0"},
                            {"Field11",fieldValue[11],"NVarChar","0"},
                            {"Field12",fieldValue[12],"NVarChar","0"},
                            {"Field13",fieldValue[13],"NVarChar","0"},
                            {"Field14",fieldValue[14],"NVarChar","0"}
                        };

            
            db.Insert("message", fd);
            db.Close();

            // After a successful insert, only the sent panel stays visible.
            MessageSendPanel.Visible = true;
            NoLoginPanel.Visible = false;
            LoginPanel.Visible = false;
        }
    }
}

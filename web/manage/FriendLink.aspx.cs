/*
 * Manages the FriendLink table for the current site language through one grid and one shared
 * add/edit form. Bind loads the rows and is rerun after every insert, update or delete, so the
 * grid shows the stored data. FriendLinkList_RowCommand prepares the form, records the mode in
 * SaveType and records the row id in EditId. Save_Click later reads both to choose between insert
 * and update. The role suffixes _a, _b and _c gate add, edit and delete, and they are checked both
 * when the row buttons are drawn and again in the handlers that write.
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
using PelsaVio.Web;
public partial class manage_FriendLink : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Hidden on every request, and only a handler that sets text makes it visible again, so a
        // message lasts for one round trip.
        Msg.Visible = false;

        if (!IsPostBack) //判断是否第一次加载
        {
            // Checked only on first load; Save_Click repeats the role check before writing,
            // whatever state the button is in.
            if (!ManagerLogin.ValidateRole("D_FriendLink.aspx_a"))
            {
                Save.Enabled = false;
            }
            Bind();
        }
    }
    protected void Bind()
    {
        // Rows are filtered by the language from ManageSiteInfo.SiteLanguage and ordered by
        // FriendLinkId descending, so the newest link comes first. The grid keeps its PageIndex,
        // so rebinding after a change stays on the current page.
        DbFactory DbF = new DbFactory();
        IDb Db;
        Db = DbF.DriverDb();
        Db.Open();
        String QueryStr = String.Format("SiteLanguage={0} ", ManageSiteInfo.SiteLanguage());
        DataTable DT = Db.DataTable("FriendLinkId,Title,Type,Url,LogoPath", "FriendLink", QueryStr, "FriendLinkId DESC");
        Db.Close();
        FriendLinkList.DataSource = DT;
        FriendLinkList.DataBind();
    }
    protected void FriendLinkList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The new index must be set before Bind, because DataBind uses PageIndex to pick the rows
        // shown.
        FriendLinkList.PageIndex = e.NewPageIndex;
        Bind();
    }
    protected void FriendLinkList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
    }
    protected void FriendLinkList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Cancelling the event stops the grid's own delete handling when the manager lacks the _c
        // role.
        if (!ManagerLogin.ValidateRole("D_FriendLink.aspx_c"))
        {
            e.Cancel = true;
            return;
        }
        int RowIndex = e.RowIndex;
        // The first DataKeys value of the row is the id placed in the delete condition.
        String Id = FriendLinkList.DataKeys[RowIndex].Values[0].ToString();
        DbFactory DbF = new DbFactory();
        IDb Db;
        Db = DbF.DriverDb();
        Db.Open();
        Db.Delete("friendLink", String.Format("FriendLinkId={0}", Id));
        Db.Close();
        Bind();
        // MsgUpdatePanel.Update is needed so the message panel refreshes during a partial
        // postback.
        Msg.Text = "友情链接删除成功！";
        Msg.Visible = true;
        MsgUpdatePanel.Update();
    }
    protected void FriendLinkList_RowEditing(object sender, GridViewEditEventArgs e)
    {
    }
    protected void FriendLinkList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
    }
    protected void FriendLinkList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        
         // Header and footer rows hold none of these buttons, so FindControl returns null there. A
         // non-null delBt marks a data row, where addBt and editBt are taken to exist too.
         Button addBt = (Button)e.Row.FindControl("AddBt");
         Button editBt = (Button)e.Row.FindControl("EditBt");
         Button delBt = (Button)e.Row.FindControl("DelBt");

         if (delBt != null)
         {
             if (!ManagerLogin.ValidateRole("D_FriendLink.aspx_a"))
             {
                 addBt.Enabled = false;
             }
             if (!ManagerLogin.ValidateRole("D_FriendLink.aspx_b"))
             {
                 editBt.Enabled = false;
             }
             if (!ManagerLogin.ValidateRole("D_FriendLink.aspx_c"))
             {
                 delBt.Enabled = false;
             }
         }

    
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        //验证输入内容的合法性,批准状态下更新，否则添加
        if (IsValid)
        {
            // SaveType is set by FriendLinkList_RowCommand: "添加" selects insert, and any other
            // value selects an update of the row in EditId.
            String type = this.SaveType.Text.Trim();

            if (type == "添加")
            {
                if (!ManagerLogin.ValidateRole("D_FriendLink.aspx_a"))
                {
                    Msg.Text = "您无此权限";
                    Msg.Visible = true;
                    MsgUpdatePanel.Update();
                    return;
                }
                String LogoPath = this.PicLogo.Value;
                DbFactory DbF = new DbFactory();
                IDb Db;
                Db = DbF.DriverDb();
                Db.Open();
                // Each row gives a column name, its value, a type name and a number, in that
                // order.
                String[,] Insert = new String[,] {
                    {"Title",this.FriendLinkTitle.Text,"NVarChar","32"},
                    {"Type",this.TypeList.SelectedValue,"bit","0"},
                    {"Url",this.Url.Text,"NVarChar","100"},
                    {"friendLinkDescribe",this.friendLinkDescribe.Text,"NVarChar","100"},
                    {"LogoPath",LogoPath,"NVarChar","100"},
                    {"SiteLanguage",ManageSiteInfo.SiteLanguage(),"int","0"}
                };
                Db.Insert("FriendLink", Insert);
                Db.Close();
                Msg.Text = "友情链接添加成功！";
                Msg.Visible = true;
                // Resets the form to the same defaults the addFriendLink command sets, ready for
                // the next entry.
                this.Url.Text = "http://";
                this.FriendLinkTitle.Text ="";
                this.friendLinkDescribe.Text = "";

                Bind();
            }
            else
            {
                if (!ManagerLogin.ValidateRole("D_FriendLink.aspx_b"))
                {
                    Msg.Text = "您无此权限";
                    Msg.Visible = true;
                    MsgUpdatePanel.Update();
                    return;
                }
                //头像为空，则图片确保为当前图片
                if (this.PicLogo.Value.Trim() != "无")
                {
                    this.PicLogoHyperLink.NavigateUrl = this.PicLogo.Value;
                }
                //编辑头像
                DbFactory DbF = new DbFactory();
                IDb Db;
                Db = DbF.DriverDb();
                Db.Open();
             
                    String[,] Update = new String[,] {
                        {"Title",this.FriendLinkTitle.Text,"NVarChar","32"},
                        {"Type",this.TypeList.SelectedValue,"bit","0"},
                        {"Url",this.Url.Text,"NVarChar","100"},
                        {"friendLinkDescribe",this.friendLinkDescribe.Text,"NVarChar","100"},
                        {"LogoPath",this.PicLogoHyperLink.NavigateUrl,"NVarChar","100"},
                        {"SiteLanguage",ManageSiteInfo.SiteLanguage(),"int","0"}
                    };
                    long EditFriendLinkId;
                    // A non-numeric EditId leaves EditFriendLinkId at 0, so the condition becomes
                    // FriendLinkId =0.
                    long.TryParse(this.EditId.Value, out EditFriendLinkId);
                    Db.Update("FriendLink", Update, String.Format("FriendLinkId ={0}", EditFriendLinkId));
                Db.Close();
                Msg.Text = "链接更新成功！";
                Msg.Visible = true;

                Bind();
            }


            // Both branches reach this point, so the message and the grid panel refresh after an
            // insert or an update.
            MsgUpdatePanel.Update();
            this.FriendLinkListUpdatePanel.Update();
        }
    }



    protected void FriendLinkList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        String Action = e.CommandName;
        String Key = e.CommandArgument.ToString();

        switch (Action)
        {
            // Clears the form for a new link. The logo validator is turned on, so a new link needs
            // a logo, and the edit-only logo preview is hidden.
            case ("addFriendLink"):
                this.SaveType.Text = "添加";
                Save.Text = "添加链接";
                this.Save.Enabled = true;
                this.Url.Text = "http://";
                this.FriendLinkTitle.Text = "";
                this.friendLinkDescribe.Text = "";
                this.PicLogo.Value = "";
                this.PicLogoEditSpan.Visible = false;
                this.PicLogoHyperLink.Visible = false;
                this.PicLogoCustomValidator.Enabled = true;

                break;
            case ("editFriendLink"):
                this.SaveType.Text = "编辑";
                Save.Text = "编辑链接";
                this.Save.Enabled = true;
                this.PicLogoEditSpan.Visible = true;
                this.PicLogoHyperLink.Visible = true;
                // An edit needs no new logo, so the validator is off and PicLogo holds the "无"
                // placeholder, which Save_Click reads as keep the current logo.
                this.PicLogoCustomValidator.Enabled = false;
                this.PicLogo.Value = "无";
               
                // EditId keeps the raw key for Save_Click, while the parsed Id goes into this
                // query; it is 0 when the key isn't numeric.
                this.EditId.Value = Key;
                long Id;
                long.TryParse(Key, out Id);
                DbFactory DbF = new DbFactory();
                IDb Db;
                Db = DbF.DriverDb();
                Db.Open();
                DataRow FriendLink = Db.TopRow("Title,FriendLinkId,Type,friendLinkDescribe,Url,LogoPath", "friendLink", String.Format("friendLinkId={0}", Id), "");
                Db.Close();
                this.FriendLinkTitle.Text = (String)FriendLink["Title"];
                // Lowercasing lets a stored "False" or "True" match list values that are compared
                // in lowercase, as the custom validator does with "false".
                this.TypeList.SelectedValue =((String)FriendLink["type"]).ToLower();
                this.Url.Text = (String)FriendLink["Url"];
                this.friendLinkDescribe.Text = (String)FriendLink["friendLinkDescribe"];
                this.PicLogoHyperLink.NavigateUrl = (String)FriendLink["LogoPath"];
                break;
        }
        // Runs for every command, so the form panel refreshes even when the command name matches
        // neither case.
        FriendLinkSaveUpdatePanel.Update();
    }

    /// <summary>
    /// Requires a title only when the selected type is "false" in any letter case; with any other
    /// type an empty title passes. Both operands of &amp; are evaluated.
    /// </summary>
    protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
    {
        //自定义验证，类型为 false 时标题不能为空
        if (TypeList.SelectedValue.ToLower() == "false" & FriendLinkTitle.Text=="")
        {
            args.IsValid = false;
        }
        else
        {
            args.IsValid = true;
        }
    }
    protected void FriendLinkSaveUpdatePanel_Init(object sender, EventArgs e)
    {
        //更新时确保类型按钮能进行显示控制
        
        String Script="radioFriendLinkLoad();";
        // The fixed key "radioFriendLinkLoad" identifies the registration, so the same script is
        // added once per response.
        ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "radioFriendLinkLoad", Script, true);
    }

}

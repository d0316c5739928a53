/*
 * Runs an admin page that edits the message-form settings kept for the current menu: a field
 * count, a secrecy level, and 15 slots, each with a field name, a required flag, a validation
 * regex and its message. On first load, Bind makes sure a MessageConfig row exists for the menu,
 * inserting one built from the menu row when needed. It then loads that row into the controls and
 * fills each regex picker list from an XML file. Save_Click runs only after
 * CustomValidator1_ServerValidate has passed. It rewrites every slot of the row and calls Bind
 * again, so the form shows what was stored. Choosing a preset regex in a picker list commits it
 * through the popup extender with the same index.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PelsaVio.Data;
using PelsaVio.Web;
using AjaxControlToolkit;

public partial class manage_Message : System.Web.UI.Page
{
    /// <summary>
    /// Resets the message label on every request, so a message or error style left by an earlier
    /// postback does not carry over. The controls are filled from the database only on the first
    /// load, because on postbacks they keep their posted values.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Msg.Visible = false;
        Msg.CssClass = "msg";

        //如果页面首次加载
        if (!IsPostBack)
        {
            //绑定信息
            Bind();
        }
    }

    /// <summary>
    /// Reads the config row for the current menu, creating it first if the menu has none, and
    /// pushes its values into the form. It is called on first load and again after a successful
    /// save. Only the first FieldNum slots are written, so slots past that count keep whatever text
    /// the controls already hold.
    /// </summary>
    protected void Bind()
    {
        //取得菜单编号
        string MenuId = ManageSiteInfo.GetMenuId();
        int menuIdValue;
        // A non-numeric menu id parses to 0. The where clauses below are built from this integer,
        // not from the raw string.
        int.TryParse(MenuId, out menuIdValue);

        DbFactory df = new DbFactory();
        IDb db = df.DriverDb();

        db.Open();

        // The menu row supplies the name and file name for a newly inserted config row, and later
        // the menu name label.
        DataRow dr = db.TopRow("MenuName,FileName,MenuId", "menu", string.Format("MenuId={0}", menuIdValue), "");
        //检测是否存在对应记录
        if (db.Scalar("count(MessageConfigId)", "MessageConfig",
            string.Format("MenuId={0}", menuIdValue)) < 1)
        {
            //如果不存在，新增对应记录
            string[,] Args = new string[,]
              {
                 {"MenuName",(string) dr["MenuName"],"NVarChar","0"}
                ,{"FileName",(string) dr["FileName"],"NVarChar","32"}
                ,{"MenuId",MenuId,"int","0"}
                ,{"SiteLanguage",ManageSiteInfo.SiteLanguage(),"int","0"}
              }; db.Insert("MessageConfig", Args);

        }

        // This read comes after the possible insert, so it returns either the existing row or the
        // one just created.
        DataRow dr1 = db.TopRow("*", "MessageConfig",
        string.Format("MenuId={0}", menuIdValue), "");

        //关闭数据库连接并释放所占用资源
        db.Close();

        //设置记录ID
        MessageConfigId.Value = (string)dr1["MessageConfigId"];

        //取得已设置的表单字段数
        int fieldNum = System.Convert.ToInt32((string)dr1["FieldNum"]);
        //将表单字段数载入下拉列表
        FieldNum.SelectedValue = fieldNum.ToString();
        //将密级载入下拉列表
        Secrecy.SelectedValue = (string)dr1["Secrecy"];

        //遍历已设置字段
        for (int i = 0; i < fieldNum; i++)
        {
            //取得字段名
            string field = (string)dr1["Field" + i.ToString()];
            //取得字段名对应的文本框ID
            TextBox FieldTextBox = (TextBox)Field0.Parent.FindControl("Field" + i.ToString());
            //设置字段名
            FieldTextBox.Text = field;

            //取得是否必填字段
            bool required = System.Convert.ToBoolean((string)dr1["Required" + i.ToString()]);
            //取得是否必填字段对应的复选框ID
            CheckBox RequiredCheckBox = (CheckBox)Required0.Parent.FindControl("Required" + i.ToString());
            //检测是否必填字段
            RequiredCheckBox.Checked = required;

            //取得字段正则表达式
            string regex = (string)dr1["RegularExpression" + i.ToString()];
            //取得字段正则表达式对应的文本框ID
            TextBox RegexTextBox = (TextBox)RegularExpression0.Parent.FindControl("RegularExpression" + i.ToString());
            //设置字段正则表达式
            RegexTextBox.Text = regex;


            //取得字段正则表达式验证消息
            string regexMsg = (string)dr1["RegularExpressionMsg" + i.ToString()];
            //取得字段正则表达式验证消息对应的文本框ID
            TextBox RegexMsgTextBox = (TextBox)RegularExpression0.Parent.FindControl("RegularExpressionMsg" + i.ToString());
            //设置字段正则表达式验证消息
            RegexMsgTextBox.Text = regexMsg;

        }

        //绑定菜单名
        MenuName.Text = (string)dr["MenuName"];

        // 设置表单字段数变化时执行函数
        FieldNum.Attributes.Add("onchange", "attributeTrShow(this)");//下拉列表

        // 取得常规匹配表达式列表
        SortedList RegularExpressionList = new SortedList();
        PelsaVio.Data.Xml.XmlProvider xmlDoc = new PelsaVio.Data.Xml.XmlProvider();
        xmlDoc.FilePath = HttpContext.Current.Server.MapPath("~/App_Data/RegularExpressionList.xml");
        // Keys and texts come from the XML file into a SortedList, so the options appear ordered
        // by key. Each entry binds as a DictionaryEntry, which is why "key" and "value" are used
        // as the value and text fields below.
        RegularExpressionList = xmlDoc.ReadNode("descendant::RegularExpressionList", "Value", "Text");

        // 为各个常规匹配表达式列表绑定信息
        for (int i = 0; i < 15; i++)
        {
            // The empty value marks the cancel choice. RegularExpressionList_SelectedIndexChanged
            // treats an empty selection as Cancel instead of Commit.
            ListItem myListItem = new ListItem("取消", "");
            RadioButtonList RegexRadioButtonList = (RadioButtonList)RadioButtonList0.Parent.FindControl("RadioButtonList" + i);

            // Numbered lists that are not found in the container are skipped, so fewer than 15
            // pickers do not throw.
            if (!(RegexRadioButtonList == null))
            {
                RegexRadioButtonList.DataSource = RegularExpressionList;
                RegexRadioButtonList.DataValueField = "key";
                RegexRadioButtonList.DataTextField = "value";
                RegexRadioButtonList.DataBind();

                // The cancel item is added after DataBind, because binding replaces the items, and
                // this keeps it as the last option.
                RegexRadioButtonList.Items.Add(myListItem);

                // The markup wires this handler on every list for each request, so a choice is committed
                // on any postback; this extra subscription lasts only for a request that binds (the first
                // load, or a save, whose change events have already run).
                RegexRadioButtonList.SelectedIndexChanged += new EventHandler(RegularExpressionList_SelectedIndexChanged);
            }

        }

        // 检测当前操作员是否可更改该项信息
        Save.Enabled = true;
        // Rights are checked against a role string built from the menu id. For menu 7 the role is
        // "4_7_d". Without it the button is shown but disabled.
        if (!ManagerLogin.ValidateRole(String.Format("4_{0}_d", MenuId)))
        {
            Save.Enabled = false;
        }

    }

    /// <summary>
    /// Saves the form into this menu's config row. Blocked slots are stored as empty strings and
    /// false, and the form is then rebound from the database.
    /// </summary>
    protected void Save_Click(object sender, EventArgs e)
    {
        // IsValid includes CustomValidator1_ServerValidate, so nothing is saved while any of the
        // first FieldNum field names is blank.
        if (IsValid)
        {
            //取得菜单编号
            string MenuId = ManageSiteInfo.GetMenuId();
            // The same role that enables the save button; only this menu's row is updated below.
            if (!ManagerLogin.ValidateRole(String.Format("4_{0}_d", MenuId)))
            {
                Msg.CssClass = "errorMsg";
                Msg.Text = "您无此权限";
                Msg.Visible = true;
                // The message panel is refreshed explicitly so the error appears during an
                // asynchronous postback.
                MsgUpdatePanel.Update();
                return;
            }
            int menuIdValue;
            int.TryParse(MenuId, out menuIdValue);
            //取得已设置的表单字段数
            int fieldNum = System.Convert.ToInt32(this.FieldNum.SelectedValue);

            // One entry per slot, matching the 15 Field, Required, RegularExpression and
            // RegularExpressionMsg column groups in the update below.
            String[] field = new String[15];
            Boolean[] required = new Boolean[15];
            String[] regex = new String[15];
            String[] regexMsg = new String[15];

            for (int i = 0; i < 15; i++)
            {

                TextBox FieldTextBox = (TextBox)Field0.Parent.FindControl("Field" + i.ToString());
                CheckBox RequiredCheckBox = (CheckBox)Required0.Parent.FindControl("Required" + i.ToString());
                TextBox RegexTextBox = (TextBox)RegularExpression0.Parent.FindControl("RegularExpression" + i.ToString());
                TextBox RegexMsgTextBox = (TextBox)RegularExpression0.Parent.FindControl("RegularExpressionMsg" + i.ToString());

                // Slots past the chosen count are cleared instead of read. With FieldNum 3, slots
                // 0–2 come from the controls and slots 3–14 are saved as "" and false, so text
                // left in hidden rows is not stored.
                if (i < fieldNum)
                {

                    field[i] = FieldTextBox.Text;
                    required[i] = RequiredCheckBox.Checked;
                    regex[i] = RegexTextBox.Text;
                    regexMsg[i] = RegexMsgTextBox.Text;

                }
                else
                {

                    field[i] = "";
                    required[i] = false;
                    regex[i] = "";
                    regexMsg[i] = "";

                }
            }

            DbFactory df = new DbFactory();
            IDb db = df.DriverDb();

            db.Open();

            // All 15 slots are written together with the count and the secrecy level, so each save
            // replaces the whole configuration at once.
            string[,] Args = new string[,]
          {
                 {"FieldNum",this.FieldNum.SelectedValue.ToString(),"int","0"}
                ,{"Secrecy",this.Secrecy.SelectedValue.ToString(),"int","0"}
                ,{"Field0",field[0],"NVarChar","0"}
                ,{"Field1",field[1],"NVarChar","0"}
                ,{"Field2",field[2],"NVarChar","0"}
                ,{"Field3",field[3],"NVarChar","0"}
                ,{"Field4",field[4],"NVarChar","0"}
                ,{"Field5",field[5],"NVarChar","0"}
                ,{"Field6",field[6],"NVarChar","0"}
                ,{"Field7",field[7],"NVarChar","0"}
                ,{"Field8",field[8],"NVarChar","0"}
                ,{"Field9",field[9],"NVarChar","0"}
                ,{"Field10",field[10],"NVarChar","0"}
                ,{"Field11",field[11],"NVarChar","0"}
                ,{"Field12",field[12],"NVarChar","0"}
                ,{"Field13",field[13],"NVarChar","0"}
                ,{"Field14",field[14],"NVarChar","0"}
                ,{"Required0",required[0].ToString(),"bit","0"}
                ,{"Required1",required[1].ToString(),"bit","0"}
                ,{"Required2",required[2].ToString(),"bit","0"}
                ,{"Required3",required[3].ToString(),"bit","0"}
                ,{"Required4",required[4].ToString(),"bit","0"}
                ,{"Required5",required[5].ToString(),"bit","0"}
                ,{"Required6",required[6].ToString(),"bit","0"}
                ,{"Required7",required[7].ToString(),"bit","0"}
                ,{"Required8",required[8].ToString(),"bit","0"}
                ,{"Required9",required[9].ToString(),"bit","0"}
                ,{"Required10",required[10].ToString(),"bit","0"}
                ,{"Required11",required[11].ToString(),"bit","0"}
                ,{"Required12",required[12].ToString(),"bit","0"}
                ,{"Required13",required[13].ToString(),"bit","0"}
                ,{"Required14",required[14].ToString(),"bit","0"}
                ,{"RegularExpression0",regex[0],"NVarChar","0"}
                ,{"RegularExpression1",regex[1],"NVarChar","0"}
                ,{"RegularExpression2",regex[2],"NVarChar","0"}
                ,{"RegularExpression3",regex[3],"NVarChar","0"}
                ,{"RegularExpression4",regex[4],"NVarChar","0"}
                ,{"RegularExpression5",regex[5],"NVarChar","0"}
                ,{"RegularExpression6",regex[6],"NVarChar","0"}
                ,{"RegularExpression7",regex[7],"NVarChar","0"}
                ,{"RegularExpression8",regex[8],"NVarChar","0"}
                ,{"RegularExpression9",regex[9],"NVarChar","0"}
                ,{"RegularExpression10",regex[10],"NVarChar","0"}
                ,{"RegularExpression11",regex[11],"NVarChar","0"}
                ,{"RegularExpression12",regex[12],"NVarChar","0"}
                ,{"RegularExpression13",regex[13],"NVarChar","0"}
                ,{"RegularExpression14",regex[14],"NVarChar","0"}
                ,{"RegularExpressionMsg0",regexMsg[0],"NVarChar","0"}
                ,{"RegularExpressionMsg1",regexMsg[1],"NVarChar","0"}
                ,{"RegularExpressionMsg2",regexMsg[2],"NVarChar","0"}
                ,{"RegularExpressionMsg3",regexMsg[3],"NVarChar","0"}
                ,{"RegularExpressionMsg4",regexMsg[4],"NVarChar","0"}
                ,{"RegularExpressionMsg5",regexMsg[5],"NVarChar","0"}
                ,{"RegularExpressionMsg6",regexMsg[6],"NVarChar","0"}
                ,{"RegularExpressionMsg7",regexMsg[7],"NVarChar","0"}
                ,{"RegularExpressionMsg8",regexMsg[8],"NVarChar","0"}
                ,{"RegularExpressionMsg9",regexMsg[9],"NVarChar","0"}
                ,{"RegularExpressionMsg10",regexMsg[10],"NVarChar","0"}
                ,{"RegularExpressionMsg11",regexMsg[11],"NVarChar","0"}
                ,{"RegularExpressionMsg12",regexMsg[12],"NVarChar","0"}
                ,{"RegularExpressionMsg13",regexMsg[13],"NVarChar","0"}
                ,{"RegularExpressionMsg14",regexMsg[14],"NVarChar","0"}
          };
            int configId;
            // A hidden value that does not parse gives zero, and the update then matches whatever
            // row has id zero; the id of another menu's row matches nothing.
            int.TryParse(MessageConfigId.Value, out configId);
            db.Update("MessageConfig", Args,
            string.Format("MessageConfigId={0} AND MenuId={1}", configId, menuIdValue));

            //关闭数据库连接并释放所占用资源
            db.Close();

            //操作成功
            Msg.Text = "配置更新成功！";
            // The CssClass was reset to "msg" in Page_Load, so the success text uses the normal
            // style, not the error style.
            Msg.Visible = true;

            //重新绑定
            Bind();

            //局部刷新信息提示框
            MsgUpdatePanel.Update();
        }
    }

    /// <summary>
    /// Fails when any of the first FieldNum field names is empty after trimming. Slots past the
    /// count are not checked, because Save_Click clears them anyway.
    /// </summary>
    protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
    {
        args.IsValid = true;

        int fieldNum = System.Convert.ToInt32(this.FieldNum.SelectedValue);
        for (int i = 0; i < fieldNum; i++)
        {

            TextBox FieldTextBox = (TextBox)Field0.Parent.FindControl("Field" + i.ToString());
            string s = FieldTextBox.Text.Trim();
            if (s == null | s == "")
            {
                args.IsValid = false;
                // Setting the index to 15 ends the loop after the first blank name. This works
                // because the count never exceeds the 15 slots.
                i = 15;
            }
        }
    }

    protected void AttributeUpdatePanel_Init(object sender, EventArgs e)
    {
        // 局部刷新表单字段配置面板时执行函数
        String script = "attributeTrLoad();";

        // Registered when the panel initializes, so the client function attributeTrLoad runs after
        // each full or partial render. The key "attributeTrLoad" keeps a second registration in
        // the same request from adding the script twice.
        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "attributeTrLoad", script, true);
    }

    /// <summary>
    /// Finds the popup extender whose index matches the sender's ID, then commits the chosen regex
    /// through it, or cancels when the empty cancel item was picked.
    /// </summary>
    protected void RegularExpressionList_SelectedIndexChanged(object sender, EventArgs e)
    {
        RadioButtonList RegexRadioButtonList = (RadioButtonList)sender;
        PopupControlExtender MyPopupControlExtender = null;

        // A trailing "_" is added so that a match on i + "_" checks the end of the ID. The loop
        // runs upward and the last match wins. For "RadioButtonList12_", both i = 2 and i = 12
        // match, and 12 is kept. For "RadioButtonList1_", only i = 1 matches.
        string listId = RegexRadioButtonList.ID + "_";
        int fieldNum = 15;

        for (int i = 0; i < fieldNum; i++)
        {

            if (listId.Contains(i.ToString() + "_"))
            {
                MyPopupControlExtender = (PopupControlExtender)PopupControlExtender0.Parent.FindControl("PopupControlExtender" + i);
            }

        }

        if (!(MyPopupControlExtender == null))
        {
            // Commit writes the value to the extender's target control and closes the popup.
            // Cancel closes it and leaves the target unchanged.
            if (!String.IsNullOrEmpty(RegexRadioButtonList.SelectedValue))
            {
                MyPopupControlExtender.Commit(RegexRadioButtonList.SelectedValue);
            }
            else
            {
                MyPopupControlExtender.Cancel();
            }
        }

        // The selection is cleared so that choosing the same preset again raises a change event.
        RegexRadioButtonList.ClearSelection();

    }


}

/*
 * Edits the two text templates stored in the JobConfig row for the current menu, one for job
 * postings and one for resumes. On first load Bind copies the row into the page, fills either
 * empty template from a named default and writes it back through SaveConfig, and disables Save
 * when the manager lacks the menu's add right. Save_Click checks that right again, writes both
 * editor values through SaveConfig, then rebinds so the page shows what was stored.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using FredCK.FCKeditorV2;
using PelsaVio.Data;
using PelsaVio.Web;

public partial class manage_JobConfig : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Hidden on every request so an earlier result does not linger; handlers that report
        // something make it visible again.
        Msg.Visible = false;
        
        Msg.CssClass = "msg";

        // On postback the editors keep the posted text, which Save_Click reads, so Bind runs only
        // on first load.
        if (!IsPostBack)
        {
            Bind();
        }
    }
    protected void Bind()
    {
        #region 获取招聘栏目默认模板

        string menuId = ManageSiteInfo.GetMenuId();

        DbFactory dbfactory = new DbFactory();
        IDb db = dbfactory.DriverDb();
        db.Open();

        DataRow Data = db.TopRow("JobContentTemplate,ResumeContentTemplate,MenuName", "JobConfig", string.Format("MenuId={0}", menuId), "");

        db.Close();

        MenuName.Text = Data["MenuName"].ToString();
        JobContentTemplate.Value = Data["JobContentTemplate"].ToString();
        ResumeContentTemplate.Value = Data["ResumeContentTemplate"].ToString();

        if(JobContentTemplate.Value.Trim() == "")
        {
            // SaveConfig writes both editors, so a default filled in here is stored at once and
            // the next load finds it non-empty.
            JobContentTemplate.LoadTemplate("招聘职位默认模板");
            this.SaveConfig();
        }
        if (ResumeContentTemplate.Value.Trim() == "")
        {
            ResumeContentTemplate.LoadTemplate("简历默认模板");
            this.SaveConfig();
        }

        Save.Enabled = true;
        // The role key embeds the menu id, e.g. menu 7 gives "5_7_a".
        if (!ManagerLogin.ValidateRole(string.Format("5_{0}_a" , menuId)))
        {
            Save.Enabled = false;
        }
        #endregion
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        // 只有在有效的情况下才执行后面的
        if (this.IsValid == false)
        {
            return;
        }
        if (!ManagerLogin.ValidateRole(string.Format("5_{0}_a", ManageSiteInfo.GetMenuId())))
        {
            Msg.CssClass = "errorMsg";
            Msg.Text = "您无此权限";
            Msg.Visible = true;
            MsgUpdatePanel.Update();
            return;
        }

        this.SaveConfig();
    

        Msg.Text = "栏目配置更新成功！";
        Msg.Visible = true;

        this.Bind();
        MsgUpdatePanel.Update();
    }

    protected void SaveConfig()
    {
        string MenuId = ManageSiteInfo.GetMenuId();

        DbFactory dbfactory = new DbFactory();
        IDb db = dbfactory.DriverDb();
        db.Open();

        string[,] PostData ={
                                {"JobContentTemplate",JobContentTemplate.Value.ToString(),"NText","0"},
                                {"ResumeContentTemplate",ResumeContentTemplate.Value.ToString(),"NText","0"}
                           };

        // Both columns are written on every call, so saving one template also stores the other
        // editor's current value.
        db.Update("JobConfig", PostData, string.Format("MenuId={0}", MenuId));

        db.Close();
    }
}

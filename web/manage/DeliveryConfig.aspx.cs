/*
 * Lets an administrator list, add, edit and soft-delete delivery methods for the current site
 * language, each with a name, a money amount and rich content. Bind loads the grid and is called
 * again after each save, delete and page change, because the grid is not kept bound between
 * postbacks. One form serves both adding and editing. RowCommand fills the form and sets the
 * SaveType label, and Save_Click reads that label to choose insert or update, using the EditId
 * hidden field for the row. Saving and deleting both check the same menu-based role first, and
 * results are shown through Msg and partial-page update panels.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PelsaVio.Data;
using PelsaVio.Web;

public partial class manage_DeliveryConfig : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Hidden on every request so a message only appears on the postback that sets it.
        this.Msg.Visible = false;
        // Later postbacks rely on view state for the grid, so Bind runs only on first load or
        // after a change.
        if (!this.IsPostBack)
        {
            Bind();
        }
    }
    /// <summary>
    /// 绑定数据
    /// </summary>
    protected void Bind()
    {
        //MenuId
        string menuId = ManageSiteInfo.GetMenuId();
        DbFactory dbFactory = new DbFactory();
        IDb idb = dbFactory.DriverDb();
        idb.Open();
        // Only rows of the current site language that are not flagged deleted are listed, newest
        // DeliveryId first. The connection is closed before binding because the DataTable already
        // holds the rows.
        string strWhere = string.Format("SiteLanguage={0} AND IsDel=0", ManageSiteInfo.SiteLanguage());
        DataTable resultTable = idb.DataTable("DeliveryId,DeliveryName,DeliveryMoney", "Delivery", strWhere, "DeliveryId DESC");
        idb.Close();
        this.DeliveryList.DataSource = resultTable;
        this.DeliveryList.DataBind();
        //检测是否有读取权限
        if (!ManagerLogin.ValidateRole(string.Format("m{0}_g", menuId)))
        {
            // Without the role built from the menu id (menu 12 gives "m12_g"), the grid and Save
            // button are disabled, but the list is still shown.
            this.DeliveryList.Enabled = false;
            this.Save.Enabled = false;
        }
    }

    protected void DeliveryList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The grid keeps no data source across postbacks, so a page change must be followed by a
        // rebind.
        DeliveryList.PageIndex = e.NewPageIndex;
        Bind();
    }

    protected void DeliveryList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        if (!ManagerLogin.ValidateRole(string.Format("m{0}_g", ManageSiteInfo.GetMenuId())))
        {
            // Lacking the role cancels the delete without any message.
            e.Cancel = true;
            return;
        }
        //得到该行的物理绑定Key
        int RowIndex = e.RowIndex;
        // The row's first data key is used as the DeliveryId in the update's WHERE clause.
        string Id = DeliveryList.DataKeys[RowIndex].Values[0].ToString();

        DbFactory dbFactory = new DbFactory();
        IDb idb = dbFactory.DriverDb();
        idb.Open();
        // This is a soft delete. Each row of the field array is a column name, a value, a type
        // name and a size figure. Setting IsDel hides the row from Bind's IsDel=0 filter while
        // keeping it in the table.
        string[,] updateItem ={{"IsDel", "true", "bit", "0"}};
        idb.Update("Delivery", updateItem, string.Format("DeliveryId ={0}", Id));
        idb.Close();
        // Rebinding after the update makes the flagged row drop out of the current page.
        Bind();
        this.Msg.Text = "配送方式删除成功！";
        this.Msg.Visible = true;
        this.MsgUpdatePanel.Update();
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        if (this.IsValid)
        {
            if (!ManagerLogin.ValidateRole(string.Format("m{0}_g", ManageSiteInfo.GetMenuId())))
            {
                this.Msg.CssClass = "errorMsg";
                this.Msg.Text = "您无此权限";
                this.Msg.Visible = true;
                this.MsgUpdatePanel.Update();
                return;
            }
            //保存类型
            string saveType = this.SaveType.Text.Trim();

            // Any label other than the add label takes the update branch, including the edit label
            // set by RowCommand.
            if (saveType == "添加")
            {
                //添加
                DbFactory dbFactory = new DbFactory();
                IDb idb = dbFactory.DriverDb();
                idb.Open();
                // MenuId and SiteLanguage are written only on insert, so an edit never moves a
                // delivery to another menu or language.
                string[,] manageItem ={ { "DeliveryName", this.DeliveryName.Text, "NVarChar", "32" }, {"DeliveryMoney", this.DeliveryMoney.Text, "Money", "0"},
                                       {"DeliveryContent", this.DeliveryContent.Value.ToString(), "NText", "0"}, {"MenuId", ManageSiteInfo.GetMenuId(),"int","0"},
                                       {"SiteLanguage", ManageSiteInfo.SiteLanguage(), "int", "0"}                                          
                                      };
                idb.Insert("delivery", manageItem);
                idb.Close();
                this.Msg.Text = "配送方式添加成功！";
                this.Msg.Visible = true;
                // The form is cleared after adding so the next add starts empty. The update branch
                // keeps the edited values shown.
                DeliveryName.Text = "";
                DeliveryMoney.Text = "";
                DeliveryContent.Value = "";
                Bind();
            }
            else
            {

                DbFactory dbFactory = new DbFactory();
                IDb idb = dbFactory.DriverDb();
                idb.Open();
                string[,] manageItem ={{ "DeliveryName", this.DeliveryName.Text, "NVarChar", "32" },{"DeliveryMoney", this.DeliveryMoney.Text, "Money", "0"},
                                       {"DeliveryContent", this.DeliveryContent.Value.ToString(), "NText", "0"}};
                // EditId comes from the last editDelivery command. An empty or non-numeric value
                // makes int.Parse throw FormatException before any update.
                idb.Update("Delivery", manageItem, string.Format("DeliveryId ={0}", int.Parse(this.EditId.Value)));
                idb.Close();
                this.Msg.Text = "配送方式更新成功！";
                this.Msg.Visible = true;
                Bind();
            }
            // These Update calls push the message and the refreshed list to the browser in the
            // partial response.
            this.MsgUpdatePanel.Update();
            this.DeliveryListUpdatePanel.Update();
        }
    }

    protected void DeliveryList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string command = e.CommandName;
        // The argument is read for every command, but only editDelivery uses it as the row id.
        string id = e.CommandArgument.ToString();
        switch (command)
        {
            //增加按键
            case "addDelivery":
                // Switching to add mode leaves EditId as it was. Save_Click ignores EditId here
                // because the label decides the branch.
                this.SaveType.Text = "添加";
                this.Save.Text = "添加配送";
                this.DeliveryName.Text = "";
                this.DeliveryMoney.Text = "";
                this.DeliveryContent.Value = "";
                break;
            //编辑按键
            case "editDelivery":
                //编辑状态
                this.SaveType.Text = "编辑";
                this.Save.Text = "编辑配送";
                this.EditId.Value = id;
                DbFactory dbFactory = new DbFactory();
                IDb idb = dbFactory.DriverDb();
                idb.Open();
                System.Data.DataRow row = idb.TopRow("DeliveryId,DeliveryName,DeliveryMoney,DeliveryContent", "Delivery", string.Format("DeliveryId={0}", id), "");
                idb.Close();
                // The direct string casts expect non-null columns, since a DBNull value throws
                // InvalidCastException. DeliveryMoney goes through ToString because the money
                // column is not a string.
                this.DeliveryContent.Value = (string)row["DeliveryContent"];
                this.DeliveryName.Text = (string)row["DeliveryName"];
                this.DeliveryMoney.Text = row["DeliveryMoney"].ToString();
                break;
            default: break;

        }
        // The form panel is refreshed for every command, unknown ones included.
        this.DeliverySaveUpdatePanel.Update();
    }
}

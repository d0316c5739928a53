/*
 * Manages the payment methods of the current site language: lists them, adds or edits one through
 * a shared form, and soft-deletes rows. PaymentList_RowCommand switches the form between add and
 * edit by writing the SaveType label and, for edits, the EditId hidden field; Save_Click reads
 * both back to choose between insert and update. Every change rebinds the grid. All actions depend
 * on the "m{menu}_g" role.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using PelsaVio.Data;
using PelsaVio.Web;

public partial class manage_PaymentConfig : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        Msg.Visible = false;
        if (!IsPostBack)
        {
            Bind();
        }
    }

    #region 列表展示部分
    /// <summary>
    /// 列表绑定 
    /// </summary>
    protected void Bind()
    {
        //获取当前节点
        string MenuId = ManageSiteInfo.GetMenuId();

        DbFactory df = new DbFactory();
        IDb db = df.DriverDb();
        db.Open();

        // Only rows in the current site language whose IsDel is 0 are listed, so soft-deleted
        // payments disappear.
        string strWhere = String.Format("SiteLanguage={0} AND IsDel=0",ManageSiteInfo.SiteLanguage());
        DataTable list = db.DataTable("PaymentId,PaymentName", "Payment", strWhere, "PaymentId DESC");
        db.Close();

        PaymentList.DataSource = list;
        PaymentList.DataBind();

        //权限
        if (!ManagerLogin.ValidateRole(String.Format("m{0}_g", MenuId)))
        {
            PaymentList.Enabled = false;
            Save.Enabled = false;
        }
    }

    protected void PaymentList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        PaymentList.PageIndex = e.NewPageIndex;
        Bind();
    }

    protected void PaymentList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        if (!ManagerLogin.ValidateRole(String.Format("m{0}_g", ManageSiteInfo.GetMenuId())))
        {
            e.Cancel = true;
            return;
        }
        int index = e.RowIndex;
        // The first data key of the clicked row is taken as the PaymentId; text that does not
        // parse gives 0.
        string Id = PaymentList.DataKeys[index].Values[0].ToString();
        int deleteId;
        int.TryParse(Id, out deleteId);

        DbFactory df = new DbFactory();
        IDb db = df.DriverDb();
        db.Open();

        // Deleting only sets IsDel, so the row stays in the table and Bind's IsDel=0 filter hides
        // it.
        string[,] values = {
						 {"IsDel","true","bit","0"}
                    };
        db.Update("Payment", values, String.Format("PaymentId ={0}", deleteId));
        db.Close();
        
        Bind();

        Msg.Text = "支付方式删除成功！";
        Msg.Visible = true;
        MsgUpdatePanel.Update();
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        if (base.IsValid)//开启验证判断 如果验证成功继续执行
        {
            if (!ManagerLogin.ValidateRole(String.Format("m{0}_g", ManageSiteInfo.GetMenuId())))
            {
                Msg.CssClass = "errorMsg";
                Msg.Text = "您无此权限";
                Msg.Visible = true;
                MsgUpdatePanel.Update();
                return;
            }
            string SType = SaveType.Text.Trim();

            // Only the exact add label that the addPayment command writes into SaveType inserts a
            // row. Any other text, including the edit label, updates the row whose id is in
            // EditId.
            if (SType == "添加")
            {
                DbFactory df = new DbFactory();
                IDb db = df.DriverDb();
                db.Open();

                // New rows record the menu id and the site language, so a new row matches Bind's
                // language filter and appears in the list.
                string[,] values = {
										 {"PaymentName",PaymentName.Text,"NVarChar","32"},
                                         {"PaymentContent", PaymentContent.Value.ToString(),"NText","0"},
										 {"MenuId",ManageSiteInfo.GetMenuId() ,"int","0"},
										 {"SiteLanguage",ManageSiteInfo.SiteLanguage() ,"int","0"}
                                    };
                db.Insert("Payment", values);
                db.Close();

                Msg.Text = "支付方式添加成功！";
                Msg.Visible = true;
                // The inputs are cleared after an insert so the next add starts blank. After an
                // update they keep the edited values.
                PaymentName.Text = "";
                PaymentContent.Value = "";
                Bind();
            }
            else
            {
                DbFactory df = new DbFactory();
                IDb db = df.DriverDb();
                db.Open();

                string[,] values = {
										 {"PaymentName",PaymentName.Text,"NVarChar","32"},
                                         {"PaymentContent",PaymentContent.Value.ToString(),"NText","0"}
                                    };
                int editId;
                int.TryParse(this.EditId.Value, out editId);
                db.Update("Payment", values, String.Format("PaymentId ={0}", editId));
                db.Close();

                Msg.Text = "支付方式更新成功！";
                Msg.Visible = true;
                Bind();
            }
            MsgUpdatePanel.Update();
            PaymentListUpdatePanel.Update();
        }
    }
    #endregion



    #region 列表栏问题
    protected void PaymentList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string commandName = e.CommandName;
        string commandArgument = e.CommandArgument.ToString();
        switch (commandName)
        {
            case "addPayment":
                {
                    SaveType.Text = "添加";
                    Save.Text = "添加支付";
                    PaymentContent.Value = "";
                    PaymentName.Text = "";
                    break;
                }
            case "editPayment":
                {
                    // Edit mode stores the row id in EditId for Save_Click and loads the row's
                    // current name and content into the form.
                    SaveType.Text = "编辑";
                    Save.Text = "编辑支付";
                    EditId.Value = commandArgument;
                    int paymentId;
                    int.TryParse(commandArgument, out paymentId);
                    DbFactory df = new DbFactory();
                    IDb db = df.DriverDb();
                    db.Open();
                    DataRow Payment = db.TopRow("PaymentId,PaymentName,PaymentContent", "Payment", string.Format("PaymentId={0}", paymentId), "");
                    db.Close();

                    PaymentContent.Value = (string)Payment["PaymentContent"];
                    PaymentName.Text = (string)Payment["PaymentName"];
                    break;
                }
        }
        // The form panel is refreshed after every command so the mode label and the inputs show.
        PaymentSaveUpdatePanel.Update();
    }
    #endregion

}

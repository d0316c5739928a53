/*
 * Shows the system log newest first in a paged grid and lets users with the "C_SysLog.aspx" right
 * delete single entries. Only entries older than seven days can be deleted. The same key disables
 * the delete buttons during data binding and guards the delete on the server.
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
using PelsaVio.Web;

public partial class manage_LogList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Msg.CssClass = "msg";
        Msg.Visible = false;
        if (!IsPostBack)
        {
            Bind();

        }
    }

    protected void Bind()
    {
        DbFactory myDbFactory = new DbFactory();
        IDb myDb = myDbFactory.DriverDb();
        myDb.Open();
        DataTable myDataTable = myDb.DataTable("LogId,ManagerName,Url,Info,AddTime,AddIp", "log", "", "AddTime DESC");
        myDb.Close();

        LogList.DataSource = myDataTable;
        LogList.DataBind();
    }

    protected void LogList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        LogList.PageIndex = e.NewPageIndex;
        Bind();
    }

    protected void LogList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // The right is checked on the server because disabling the button only affects the page.
        if (!ManagerLogin.ValidateRole("C_SysLog.aspx"))
        {
            e.Cancel = true;
            return;
        }
        int index = e.RowIndex;
        string myId = LogList.DataKeys[index].Values[0].ToString();

        DbFactory myDbFactory = new DbFactory();
        IDb myDb = myDbFactory.DriverDb();
        myDb.Open();

        // The cutoff is seven days before the server's current time. At noon on day 10, for
        // example, only entries before noon on day 3 qualify.
        DateTime cutoff = DateTime.Now.AddDays( -7);

        // The count is 1 only when the id exists and the entry's AddTime is before the cutoff.
        int count = myDb.Scalar("count(LogId)", "log", string.Format("LogId={0} AND AddTime<'{1}'", myId, cutoff.ToString()));
        // A count of zero means the entry is missing or too recent, so nothing is deleted and the
        // error style is used.
        if (count <= 0)
        {
            Msg.CssClass = "errorMsg";
            Msg.Text = "日志删除出错：只能删除 7 天前的日志！";
        }
        else
        {
            myDb.Delete("log", String.Format("LogId={0}", myId));
            Msg.Text = "日志删除成功！";
        }

        myDb.Close();
        Bind();

        Msg.Visible = true;
        MsgUpdatePanel.Update();
    }

    protected void LogList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        Button DelBt = (Button)e.Row.FindControl("DelBt");
        if (DelBt != null)
        {
            if (!ManagerLogin.ValidateRole("C_SysLog.aspx"))
            {
                DelBt.Enabled = false;
            }
        }
    }
}

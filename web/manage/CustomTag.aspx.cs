/*
 * Manages custom tags for the current site language. Bind lists tag ids and names filtered by
 * SiteLanguage and, when IsSearch is "1", by a keyword in name or content. RowCommand switches the
 * shared form between add and edit, and Save_Click checks the role for that mode, then inserts or
 * updates and rebinds. Fixed role strings split the rights: "_a" add, "_b" edit, "_c" delete;
 * RowDataBound disables buttons by them, and saves and deletes check them again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PelsaVio.Data;
using PelsaVio.Web;

public partial class manage_CustomTag : System.Web.UI.Page
{
	///<summary>
	/// 页面初始化函数
	///</summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		// Reset each request so a message appears only on the postback that sets it.
		Msg.Visible = false;
		if (!IsPostBack)
		{
			// Without the add role the save button starts disabled; RowCommand re-enables it when
			// a mode is chosen.
			if (!ManagerLogin.ValidateRole("D_CustomTag.aspx_a"))
			{
				Save.Enabled = false;
			}
			Bind();
		}
	}
	///<summary>
	/// 绑定自定义标签
	///</summary>
	protected void Bind()
	{
		DbFactory dbFactory = new DbFactory();
		IDb db = dbFactory.DriverDb();
		db.Open();
		string strWhere;
		// Both branches share the language filter; searching only appends the keyword clause.
		if (IsSearch.Value == "1")
		{
			strWhere = string.Format("SiteLanguage={0} ", ManageSiteInfo.SiteLanguage());
			string key = CustomTagNameKey.Text;
			if (!(key == "" | key == null))
			{
				// Single quotes in the key are doubled before it goes into the LIKE patterns.
				strWhere = string.Format("{0} AND (CustomTagName LIKE '%{1}%' OR CustomTagContent LIKE '%{1}%')", strWhere, key.Replace("'", "''"));
			}
		}
		else
		{
			strWhere = string.Format("SiteLanguage={0} ", ManageSiteInfo.SiteLanguage());
		}
		DataTable dt = db.DataTable("CustomTagId,CustomTagName","CustomTag", strWhere, "CustomTagId DESC");
		db.Close();
		CustomTagList.DataSource = dt;
		CustomTagList.DataBind();
	}
	/// <summary>
	/// 分页页面更改
	/// </summary>
	protected void NoticeList_PageIndexChanging(object sender, GridViewPageEventArgs e)
	{
		// These NoticeList handlers act on CustomTagList.
		CustomTagList.PageIndex = e.NewPageIndex;
		Bind();
	}
	protected void NoticeList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
	{
	}
	/// <summary>
	/// 删除自定义标签
	/// </summary>
	protected void NoticeList_RowDeleting(object sender, GridViewDeleteEventArgs e)
	{
		int i = e.RowIndex;
		//删除权限
		if (!ManagerLogin.ValidateRole("D_CustomTag.aspx_c"))
		{
			e.Cancel = true;
			return;
		}
		// Values[0] of the row's data keys is the tag id.
		string id = CustomTagList.DataKeys[i].Values[0].ToString();
		DbFactory dbFactory = new DbFactory();
		IDb database = dbFactory.DriverDb();
		database.Open();
		database.Delete("CustomTag",string.Format("CustomTagId={0}",id));
		database.Close();
		Bind();//重绑数据
		Msg.Text = "自定义标签删除成功！";
		Msg.Visible = true;
		MsgUpdatePanel.Update();
	}
	protected void NoticeList_RowEditing(object sender, GridViewEditEventArgs e)
	{
	}
	protected void NoticeList_RowUpdating(object sender, GridViewUpdateEventArgs e)
	{
	}
	/// <summary>
	/// 搜索自定义标签
	/// </summary>
	protected void Search_Click(object sender, EventArgs e)
	{
		IsSearch.Value = "1";
		Bind();
	}
	///<summary>
	/// 自定义标签列表绑定
	///</summary>
	protected void CustomTagList_RowDataBound(object sender, GridViewRowEventArgs e)
	{
		// FindControl returns null in rows without these buttons; only delBt is tested, so addBt
		// and editBt are expected in the same rows.
		Button addBt = (Button)e.Row.FindControl("AddBt");
		Button editBt = (Button)e.Row.FindControl("EditBt");
		Button delBt = (Button)e.Row.FindControl("DelBt");
		if (delBt != null)
		{
			//添加权限
			if (!ManagerLogin.ValidateRole("D_CustomTag.aspx_a"))
			{
				addBt.Enabled = false;
			}
			//编辑权限
			if (!ManagerLogin.ValidateRole("D_CustomTag.aspx_b"))
			{
				editBt.Enabled = false;
			}
			//删除权限
			if (!ManagerLogin.ValidateRole("D_CustomTag.aspx_c"))
			{
				delBt.Enabled = false;
			}
		}
	}
	/// <summary>
	/// 添加编辑自定义标签表单保存
	/// </summary>
	protected void Save_Click(object sender, EventArgs e)
	{
		if (IsValid)
		{
			string saveType = SaveType.Text.Trim();
			//添加须有添加权限，编辑须有编辑权限
			if (!ManagerLogin.ValidateRole(saveType == "添加" ? "D_CustomTag.aspx_a" : "D_CustomTag.aspx_b"))
			{
				Msg.Text = "您无此权限";
				Msg.Visible = true;
				MsgUpdatePanel.Update();
				return;
			}
			if (saveType == "添加")
			{
				#region 添加自定义标签
				DbFactory dbFactory = new DbFactory();
				IDb database = dbFactory.DriverDb();
				database.Open();
				// Each row gives column, value, type name and size for Insert.
				string[,] table = new string[4,4]
				{
					{ "CustomTagName", CustomTagName.Text, "NVarChar", "0" },
					{ "CustomTagContent", CustomTagContent.Value.ToString(), "NText", "0" },
					{ "CustomTagRemark", CustomTagRemark.Text, "NVarChar", "0" },
					{ "SiteLanguage", ManageSiteInfo.SiteLanguage(), "int", "0" }
				};
				database.Insert("customTag", table);
				database.Close();
				Msg.Text = "自定义标签添加成功！";
				Msg.Visible = true;
				// The form is cleared for the next tag before the list is rebound.
				CustomTagName.Text = "";
				CustomTagContent.Value = "";
				CustomTagRemark.Text = "";
				Bind();
				#endregion
			}
			else
			{
				#region 编辑自定义标签
				DbFactory dbFactory = new DbFactory();
				IDb database = dbFactory.DriverDb();
				database.Open();
				string[,] table = new string[3,4]
				{
					{ "CustomTagName", CustomTagName.Text.ToString(), "NVarChar", "0" },
					{ "CustomTagRemark", CustomTagRemark.Text.ToString(), "NVarChar", "0" },
					{ "CustomTagContent", CustomTagContent.Value.ToString(), "NText", "0" }
				};
				int editId;
				// EditId is set by the editCustomTag command; if it is missing or non-numeric the
				// update targets CustomTagId 0.
				int.TryParse(EditId.Value, out editId);
				//更新数据
				database.Update("CustomTag", table, string.Format("CustomTagId ={0}",editId));
				database.Close();
				Msg.Text = "自定义标签更新成功！";
				Msg.Visible = true;
				Bind(); //更新自定义标签列表
				#endregion
			}
			MsgUpdatePanel.Update();
			CustomTagListUpdatePanel.Update();
		}
	}
	/// <summary>
	/// 添加编辑自定义标签命令
	/// </summary>
	protected void CustomTagList_RowCommand(object sender, GridViewCommandEventArgs e)
	{
		string commandName = e.CommandName;
		string value = e.CommandArgument.ToString();
		switch (commandName)
		{
			case "addCustomTag":
				SaveType.Text = "添加";
				Save.Text = "添加标签";
				// Save is re-enabled on each mode switch; Save_Click still checks the role before
				// writing.
				Save.Enabled = true;
				CustomTagName.Text = "";
				CustomTagContent.Value = "";
				CustomTagRemark.Text = "";
				break;
			case "editCustomTag":
				SaveType.Text = "编辑";
				Save.Text = "编辑标签";
				Save.Enabled = true;
				EditId.Value = value;
				#region 根据自定义标签ID显示信息
				int customTagId;
				int.TryParse(value, out customTagId);
				DbFactory dbFactory = new DbFactory();
				IDb database = dbFactory.DriverDb();
				database.Open();
				// The row is used without a null check, so the id must match an existing tag.
				DataRow dr = database.TopRow("CustomTagName,CustomTagId,CustomTagContent,CustomTagRemark","CustomTag", string.Format("CustomTagId={0}",customTagId), "");
				database.Close();
				CustomTagName.Text = (string)dr["CustomTagName"];
				CustomTagContent.Value = (string)dr["CustomTagContent"];
				CustomTagRemark.Text = (string)dr["CustomTagRemark"];
				#endregion
				break;
		}
		// Refreshes the form panel so the chosen mode and values reach the browser.
		CustomTagSaveUpdatePanel.Update();
	}
}

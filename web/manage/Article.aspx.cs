/*
 * Manages the articles under the current menu. Bind reads the menu row and inserts a root article
 * class named after the menu if the menu has none. It then builds the class list for both
 * dropdowns and loads the article grid, narrowed to a class subtree and keyword when IsSearch is
 * "1". RowCommand fills the shared form for add or edit, and Save_Click writes through
 * DbFactory/IDb and rebinds. The hidden IsSearch and EditId fields and the SaveType text carry
 * state across postbacks, and every write is gated by ManagerLogin.ValidateRole on a string built
 * from a class id.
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

public partial class manage_Article : System.Web.UI.Page
{
	///<summary>
	/// 页面初始化函数
	///</summary>
	protected void Page_Load(object sender, EventArgs e)
	{
		// Reset on every request, so a message shows only on the postback whose handler set it.
		Msg.Visible = false;
		Msg.CssClass = "msg";
		if (!IsPostBack)
		{
			// Only the first load binds here; postback handlers call Bind themselves after they
			// change data.
			Bind();
		}
	}
	///<summary>
	/// 绑定文章
	///</summary>
	protected void Bind()
	{
		string menuId = ManageSiteInfo.GetMenuId();
		int menuIdNumber;
		// A non-numeric or missing menu id leaves menuIdNumber at 0, so every query below then
		// filters on MenuId=0.
		int.TryParse(menuId, out menuIdNumber);
		#region 绑定右侧标题栏
		DbFactory dbFactory = new DbFactory();
		IDb db = dbFactory.DriverDb();
		db.Open();
		// dr supplies MenuName and FileName both to the class insert below and to the title labels
		// further down.
		DataRow dr = db.TopRow("MenuName,FileName,MenuId","menu",string.Format("MenuId={0}",menuIdNumber),"");
		int row = db.Scalar("count(ArticleClassId)","ArticleClass",string.Format("MenuId={0}",menuIdNumber));
		// When the menu has no article class yet, one root class named after the menu is created,
		// so the class dropdowns have at least one entry.
		if (row < 1)
		{
			// Each row gives column name, value, type name and a size, the shape Insert reads.
			string[,] tableClass = new string[,]
			{
				{ "ClassName",(string)dr["MenuName"],"NVarChar","0" },
				{ "FileName",(string)dr["FileName"],"NVarChar","32" },
				{ "MenuId",menuId,"int","0" },
				{ "SiteLanguage",ManageSiteInfo.SiteLanguage(),"int","0" }
			};
			db.Insert("ArticleClass", tableClass);
		}
		DataTable classList = db.DataTable("ClassName,ParentId,ArticleClassId",
						"ArticleClass",
						string.Format("MenuId={0}",menuIdNumber),
						"OrderId ASC");
		// The display column is added before Clone so newClass shares it; PopulateTable fills
		// newClass from classList starting at ParentId 0, and ClassNameText becomes the dropdown
		// text.
		classList.Columns.Add("ClassNameText");
		DataTable newClass = classList.Clone();
		Function.PopulateTable(classList, newClass, "ClassName", "ArticleClassId", "ParentId", 0, 0);
		ArticleClassList.DataSource = newClass;
		ArticleClassList.DataTextField = "ClassNameText";
		ArticleClassList.DataValueField = "ArticleClassId";
		ArticleClassList.DataBind();
		string penName = (string)Session["penName"];
		if (penName != null)
		{
			Author.Text = penName;
		}
		// Bind runs on postbacks too and overwrites AddTime here, which is why the edit path saves
		// and restores it around its Bind call.
		AddTime.Text = DateTime.Now.ToString();
		string menuName = (string)dr["MenuName"];
		string fileName = (string)dr["FileName"];
		MenuName.Text = menuName;
		SearchMenuName.Text = menuName;
		#endregion
		#region 绑定数据
		string strWhere;
		string classAndChild;
		// Search_Click sets IsSearch to "1"; each successful save sets it back to "0" so the full
		// list returns.
		if (IsSearch.Value == "1")
		{
			string value = SearchClassList.SelectedValue.ToString();
			// ChildIdList walks ParentId links from the selected class in classList; the resulting
			// id list goes into the IN clause.
			classAndChild = PelsaVio.Web.Function.ChildIdList(classList,"ArticleClassId","ParentId",value,true);
			strWhere = string.Format("MenuId={0} AND ArticleClassId IN({1})",menuIdNumber,classAndChild);
			string key = SearchKey.Text;
			if (!(key == "" | key == null))
			{
				// Single quotes in the key are doubled before it is placed inside the LIKE
				// patterns.
				strWhere = string.Format("{0} AND (Title LIKE '%{1}%' OR ArticleContent LIKE '%{1}%')",strWhere,key.Replace("'", "''"));
			}
		}
		else
		{
			strWhere = string.Format("MenuId={0}", menuIdNumber);
		}
		DataTable articleList = db.DataTable("ClassName,ArticleClassId,ArticleId,Title,Author,AddTime",
			"ArticleList",
			strWhere,
			"AddTime DESC");
		db.Close();
		ArticleList.DataSource = articleList;
		ArticleList.DataBind();
		// Bind is called on postbacks as well, so binding this list only on first load keeps the
		// user's chosen search class.
		if (!IsPostBack)
		{
			SearchClassList.DataSource = newClass;
			SearchClassList.DataTextField = "ClassNameText";
			SearchClassList.DataValueField = "ArticleClassId";
			SearchClassList.DataBind();
		}
		#endregion
	}
	/// <summary>
	/// 文章工保存按纽点击
	/// </summary>
	protected void Save_Click(object sender, EventArgs e)
	{
		// IsValid includes the AddTime check in CustomValidator1_ServerValidate.
		if (IsValid)//服务器端验证
		{
			string saveType = SaveType.Text.Trim();
			// Any SaveType other than "添加" is handled as an edit of EditId.
			if (saveType == "添加")
			{
				// Adding needs the role built with suffix "_c" for the chosen class.
				if (!ManagerLogin.ValidateRole(string.Format("1_{0}_c",ArticleClassList.SelectedValue)))
				{
					Msg.CssClass = "errorMsg";
					Msg.Text = "您无此权限";
					Msg.Visible = true;
					MsgUpdatePanel.Update();
					return;
				}
				DbFactory dbFactory = new DbFactory();
				IDb database = dbFactory.DriverDb();
				database.Open();
				string[,] table = new string[7,4]
				{
					{ "ArticleClassId", ArticleClassList.SelectedValue.ToString(), "int", "0" },
					{ "Title", ArticleTitle.Text, "NVarChar", "0" },
					{ "Author", Author.Text, "NVarChar", "32" },
					{ "ArticleContent", ArticleContent.Value.ToString(), "NText", "0" },
					{ "MenuId", ManageSiteInfo.GetMenuId(), "int", "0" },
					{ "AddTime", AddTime.Text, "DateTime", "0" },
					{ "SiteLanguage", ManageSiteInfo.SiteLanguage(), "int", "0" }
				};
				database.Insert("Article",table);
				database.Close();
				Msg.Text = "文章添加成功！";
				Msg.Visible = true;
				// The form is cleared for the next article and IsSearch reset so Bind shows the
				// whole menu's list.
				ArticleTitle.Text = "";
				ArticleContent.Value = "";
				AddTime.Text = DateTime.Now.ToString();
				IsSearch.Value = "0";
				Bind();
			}
			else
			{
				// Re-enabled first so an earlier refusal does not stick; a failed check below
				// disables it again.
				Save.Enabled = true;
				int editId;
				int.TryParse(EditId.Value, out editId);
				//编辑权限也须对文章原所在栏目成立
				IDb classDb = new DbFactory().DriverDb();
				classDb.Open();
				// The stored class is read by parameter; if no row matches, stored is null and
				// only the selected class is checked.
				DataRow stored = classDb.TopRow("ArticleClassId", "Article", "ArticleId=@p0", "", editId);
				classDb.Close();
				if (!ManagerLogin.ValidateRole(string.Format("1_{0}_a",ArticleClassList.SelectedValue))
					|| (stored != null && !ManagerLogin.ValidateRole(string.Format("1_{0}_a", (string)stored["ArticleClassId"]))))
				{
					Msg.CssClass = "errorMsg";
					Msg.Text = "您无此权限";
					Msg.Visible = true;
					Save.Enabled = false;
					MsgUpdatePanel.Update();
					return;
				}
				DbFactory dbFactory = new DbFactory();
				IDb database = dbFactory.DriverDb();
				database.Open();
				// Bind resets AddTime and rebinds ArticleClassList, so both values are kept here
				// and restored after Bind.
				string addTime = AddTime.Text.ToString();
				string articleClassId = ArticleClassList.SelectedValue;
				string[,] table = new string[,]
				{
					{ "Title", ArticleTitle.Text.ToString(), "NVarChar", "0" },
					{ "Author", Author.Text.ToString(), "NVarChar","32" },
					{ "AddTime", addTime, "DateTime", "0" },
					{ "ArticleClassId", ArticleClassList.SelectedValue.ToString(),"int","0" },
					{ "ArticleContent", ArticleContent.Value, "NText","0"}
				};
				//更新数据
				database.Update("Article", table, string.Format("ArticleId ={0}",editId));
				database.Close();
				Msg.Text = "文章更新成功！";
				Msg.Visible = true;
				IsSearch.Value = "0";
				Bind(); //更新文章列表
				ArticleClassList.SelectedValue = articleClassId;
				AddTime.Text = addTime;
			}
			MsgUpdatePanel.Update();
			ArticleListUpdatePanel.Update();
		}
	}
	/// <summary>
	/// 服务器端日期验证
	/// </summary>
	protected void CustomValidator1_ServerValidate(object source, ServerValidateEventArgs args)
	{
		try
		{
			// Convert.ToDateTime throws on text it cannot parse; the catch turns that into a
			// failed validation.
			Convert.ToDateTime(AddTime.Text);
			args.IsValid = true;
		}
		catch
		{
			args.IsValid = false;
		}
	}
	/// <summary>
	/// 分页页面更改
	/// </summary>
	protected void ArticleList_PageIndexChanging(object sender, GridViewPageEventArgs e)
	{
		// Bind reloads the grid so the new page index takes effect.
		ArticleList.PageIndex = e.NewPageIndex;
		Bind();
	}
	protected void ArticleList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
	{
	}
	/// <summary>
	/// 删除文章
	/// </summary>
	protected void ArticleList_RowDeleting(object sender, GridViewDeleteEventArgs e)
	{
		// DataKeys Values[0] holds the article id and Values[1] its class id, as used here and in
		// RowDataBound.
		int i = e.RowIndex;
		//删除权限
		if (!ManagerLogin.ValidateRole(string.Format("1_{0}_b", ArticleList.DataKeys[i].Values[1])))
		{
			// Cancelling stops the grid's delete; no message is shown.
			e.Cancel = true;
			return;
		}
		string id = ArticleList.DataKeys[i].Values[0].ToString();
		DbFactory dbFactory = new DbFactory();
		IDb database = dbFactory.DriverDb();
		database.Open();
		database.Delete("article",string.Format("ArticleId={0}",id));
		database.Close();
		Bind();//重绑数据
		Msg.Text = "文章删除成功！";
		Msg.Visible = true;
		MsgUpdatePanel.Update();
	}
	protected void ArticleList_RowEditing(object sender, GridViewEditEventArgs e)
	{
	}
	protected void ArticleList_RowUpdating(object sender, GridViewUpdateEventArgs e)
	{
	}
	/// <summary>
	/// 搜索文章
	/// </summary>
	protected void Search_Click(object sender, EventArgs e)
	{
		IsSearch.Value = "1";
		Bind();
	}
	///<summary>
	/// 文章列表绑定
	///</summary>
	protected void ArticleList_RowDataBound(object sender, GridViewRowEventArgs e)
	{
		// DataItemIndex counts across all pages; subtracting the page offset gives the index into
		// DataKeys, e.g. PageSize 10, page 2, DataItemIndex 23 gives 3.
		int rowIndex = e.Row.DataItemIndex - ArticleList.PageIndex * ArticleList.PageSize;//当前行的真正索引
		// Header and footer rows carry a negative DataItemIndex, so the result is below zero.
		if (rowIndex < 0)//出界->头部或底部返回
		{
			return;
		}
		string strClassId = ArticleList.DataKeys[rowIndex].Values[1].ToString();//栏目ID
		Button delBt = (Button)e.Row.FindControl("DelBt");
		Button editBt = (Button)e.Row.FindControl("EditBt");
		// Only rows that contain DelBt are checked; EditBt is taken to be in those same rows.
		if (delBt != null)
		{
			//删除权限
			if (!ManagerLogin.ValidateRole(string.Format("1_{0}_b",strClassId)))
			{
				delBt.Enabled = false;
			}
			//编辑权限
			if (!ManagerLogin.ValidateRole(string.Format("1_{0}_a", strClassId)))
			{
				editBt.Enabled = false;
			}
		}
	}
	/// <summary>
	/// 添加编辑文章命令
	/// </summary>
	protected void ArticleList_RowCommand(object sender, GridViewCommandEventArgs e)
	{
		string commandName = e.CommandName;
		string value = e.CommandArgument.ToString();
		switch (commandName)
		{
			case "addArticle":
				SaveType.Text = "添加";
				Save.Text = "添加文章";
				ArticleTitle.Text = "";
				ArticleContent.Value = "";
				break;
			case "editArticle":
				SaveType.Text = "编辑";
				Save.Text = "编辑文章";
				EditId.Value = value;
				#region 根据文章ID显示信息
				int articleId;
				int.TryParse(value, out articleId);
				DbFactory dbFactory = new DbFactory();
				IDb database = dbFactory.DriverDb();
				database.Open();
				// The result is used without a null check, so the id must match an existing
				// article.
				DataRow dr = database.TopRow("Title,ArticleClassId,ArticleId,ArticleContent,Author,AddTime","article",string.Format("articleId={0}",articleId),"");
				database.Close();
				ArticleTitle.Text = (string)dr["Title"];
				Author.Text = (string)dr["Author"];
				ArticleContent.Value = (string)dr["ArticleContent"];
				AddTime.Text = (string)dr["AddTime"];
				// Selecting the stored class restores the article's category in the form.
				ArticleClassList.SelectedValue = (string)dr["ArticleClassId"];
				#endregion
				break;
		}
		// Refreshes the form panel so the new mode and values reach the browser.
		ArticleSaveUpdatePanel.Update();
	}
}

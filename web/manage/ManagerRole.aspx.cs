/*
 * Lists administrator roles in a grid, adds new roles, deletes roles that no manager still belongs
 * to, and edits one role's title, admin flag and permission list. Editing shows two trees:
 * HouTaiTreeView, built from ManageMenuTree.xml in up to four levels, and ManagerTreeView, built
 * from content categories per menu type. The saved permissions in RoleList are applied to them as
 * checks. Save_Click rebuilds RoleList from posted checkbox fields and the checked nodes of both
 * trees, then rebuilds the trees from the stored row. The role being edited travels in the EditId
 * hidden field, which RowCommand sets before EditBind and Save_Click read it.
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
using PelsaVio.Data.Xml;

public partial class manage_ManagerRole : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The "_a" key guards adding. Disabling the button only affects the page, so
        // AddClass_Click checks the same key again on the server.
        if (!ManagerLogin.ValidateRole("D_ManagerRole.aspx_a"))
        {
            AddClass.Enabled = false;
        }

        // Msg is reset on every request, so a message shows only on the postback whose handler
        // sets it.
        Msg.CssClass = "msg";
        Msg.Visible = false;

        // The grid is loaded only on the first request. Handlers that change rows, paging or edit
        // mode call Bind themselves.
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
        // Every role is read with no filter, oldest AddTime first, and the connection is closed
        // before binding.
        DataTable myDataTable = myDb.DataTable("RoleId,Title,AddTime,UpTime", "managerRole", "", "AddTime ASC");
        myDb.Close();

        ManagerRoleList.DataSource = myDataTable;
        ManagerRoleList.DataBind();


    }

    /// <summary>
    /// 获取得到后台的树结构数据
    /// </summary>
    protected void HouTaiTreeViewBind()
    {
        // Clearing first matters because EditBind runs again after each save and would otherwise
        // add a second copy of every node.
        HouTaiTreeView.Nodes.Clear();
        string dataFilePath = HttpContext.Current.Server.MapPath("~/App_Data/ManageMenuTree.xml");
        XmlProvider myXml = new XmlProvider(dataFilePath);
        DataTable myTable = new DataTable();
        // Each row holds the attributes of one Doc element. Its href, prefixed with "A_", becomes
        // the node value, so entries in RoleList can tell the tree levels apart.
        myTable = myXml.ReadAttributes("descendant::Doc");
        for (int i = 0; i < myTable.Rows.Count; i++)
        {
            DataRow row = myTable.Rows[i];
            //FirstMenu
            string text = row["text"].ToString();
            string href = row["href"].ToString();

            TreeNode myNode = new TreeNode(text, String.Format("A_{0}", href));

            DataTable myTableSub1 = new DataTable();
            // Children are found by matching href in XPath. The top entry whose href is
            // ContentManage.aspx gets no child nodes in this tree.
            myTableSub1 = myXml.ReadAttributes(String.Format("descendant::Doc/TopMenu[@href='{0}']",href));
            if (myTableSub1 != null && href != "ContentManage.aspx")
            {
                for (int j = 0; j < myTableSub1.Rows.Count; j++)
                {
                    DataRow mySubRow = myTableSub1.Rows[j];
                    //SecondMenu
                    string subText = mySubRow["text"].ToString();
                    string subHref = mySubRow["href"].ToString();

                    // The levels are prefixed B_, C_ and D_ in turn. For example, a fourth-level
                    // href "X.aspx" is stored as "D_X.aspx".
                    TreeNode subNode = new TreeNode(subText, String.Format("B_{0}", subHref));

                    DataTable myTableSub2 = new DataTable();
                    myTableSub2 = myXml.ReadAttributes(String.Format("descendant::Doc/TopMenu/LeftMenu[@href='{0}']",subHref));
                    if (myTableSub2 != null)
                    {
                        for (int k = 0; k < myTableSub2.Rows.Count; k++)
                        {
                            DataRow mySubRow2 = myTableSub2.Rows[k];
                            //ThreeMenu
                            string subText2 = mySubRow2["text"].ToString();
                            string subHref2 = mySubRow2["href"].ToString();

                            TreeNode subNode2 = new TreeNode(subText2, String.Format("C_{0}", subHref2));



                            DataTable myTableSub3 = new DataTable();
                            myTableSub3 = myXml.ReadAttributes(String.Format("descendant::Doc/TopMenu/LeftMenu/MainMenu[@href='{0}']",subHref2));
                            if (myTableSub3 != null)
                            {
                                for (int l = 0; l < myTableSub3.Rows.Count; l++)
                                {
                                    DataRow mySubRow3 = myTableSub3.Rows[l];
                                    //FourMenu
                                    string subText3 = mySubRow3["text"].ToString();
                                    string subHref3 = mySubRow3["href"].ToString();

                                    TreeNode subNode3 = new TreeNode(subText3, String.Format("D_{0}", subHref3));

                                    // Every node is expanded, so the whole tree is visible when
                                    // the edit panel opens.
                                    subNode3.Expand();
                                    subNode2.ChildNodes.Add(subNode3);

                                }
                            }
                            subNode2.Expand();
                            subNode.ChildNodes.Add(subNode2);

                        }
                    }
                    subNode.Expand();
                    myNode.ChildNodes.Add(subNode);

                }
            }
            myNode.Expand();
            HouTaiTreeView.Nodes.Add(myNode);
        }
    }

    /// <summary>
    /// 管理员权限定义专用
    /// </summary>
    protected void EditBind()
    {
        // The back-end tree is rebuilt first because OperNode at the end of this method checks its
        // nodes against the role's RoleList.
        HouTaiTreeViewBind();
        int roleIdValue;
        // A value that does not parse leaves roleIdValue at 0, so the role query then uses
        // roleId=0.
        int.TryParse(EditId.Value, out roleIdValue);
        string roleId = roleIdValue.ToString();
        ManagerTreeView.Nodes.Clear();

        DbFactory myDbFactory = new DbFactory();
        IDb myDb = myDbFactory.DriverDb();
        myDb.Open();

        // This row supplies RoleList, which feeds both PopulateManagerTreeNode and OperNode, as
        // well as the fields shown in the edit panel.
        DataRow myRowRole = myDb.TopRow("*", "managerRole", String.Format("roleId={0}", roleId), "");

        // Only menus with Attributer below 901 in the current site language are read. Each menu's
        // Attributer chooses which category table builds its subtree.
        DataTable myTableRes = myDb.DataTable("MenuId,MenuName,Attributer", "menu", String.Format("Attributer<901 AND SiteLanguage={0} ",ManageSiteInfo.SiteLanguage()), "Location ASC, OrderId ASC,MenuId ASC");

        for (int i = 0; i < myTableRes.Rows.Count; i++)
        {
            DataRow rowRes = myTableRes.Rows[i];
            // The int cast requires Attributer to be an integer column. Turning it into text lets
            // the switch compare it with "0" to "5".
            string resType = ((int)rowRes["Attributer"]).ToString();
            string resMenuId =  ((int)rowRes["MenuId"]).ToString();

            DataTable myTableSub1 = null;
            // Each case renames columns so that every table ends up with ClassName, FileName,
            // ParentId, id and MenuId, the names passed below. Types 4 and 5 alias MenuId as id
            // and use a constant ParentId of 0, so each such menu gives root rows only.
            switch (resType)
            {
                case "0":
                    myTableSub1 = myDb.DataTable("Title,FileName,ParentId,SinglePageId,MenuId", "SinglePage", String.Format("MenuId={0}",resMenuId), "OrderId ASC");
                    myTableSub1.Columns["Title"].ColumnName = "ClassName";
                    myTableSub1.Columns["SinglePageId"].ColumnName = "id";
                    break;
                case "1":
                    myTableSub1 = myDb.DataTable("ClassName,FileName,ParentId,ArticleClassId,MenuId", "articleClass", String.Format("MenuId={0}",resMenuId), "OrderId ASC");
                    myTableSub1.Columns["ArticleClassId"].ColumnName = "id";
                    break;
                case "2":
                    myTableSub1 = myDb.DataTable("ClassName,FileName,ParentId,PicClassId,MenuId", "picClass", String.Format("MenuId={0}",resMenuId), "OrderId ASC");
                    myTableSub1.Columns["PicClassId"].ColumnName = "id";
                    break;
                case "3":
                    myTableSub1 = myDb.DataTable("ClassName,FileName,ParentId,ProductClassId,MenuId", "productClass", String.Format("MenuId={0}",resMenuId), "OrderId ASC");
                    myTableSub1.Columns["ProductClassId"].ColumnName = "id";
                    break;
                case "4":
                    myTableSub1 = myDb.DataTable("MenuName,FileName,MenuId as id,0 as ParentId,MenuId", "MessageConfig", String.Format("MenuId={0}",resMenuId), "");
                    myTableSub1.Columns["MenuName"].ColumnName = "ClassName";
                    break;
                case "5":
                    myTableSub1 = myDb.DataTable("MenuName,FileName,MenuId as id,0 as ParentId,MenuId", "JobConfig", String.Format("MenuId={0}",resMenuId), "");
                    myTableSub1.Columns["MenuName"].ColumnName = "ClassName";
                    break;
                default:
                    // Any other Attributer value gives no table, and the menu is skipped.
                    myTableSub1 = null;
                    break;
            }

            if (myTableSub1 != null && myTableSub1.Rows.Count > 0)
            {
                TreeNode myNode1 = new TreeNode();
                // The rows are built under a temporary node, starting from ParentId 0, and the
                // menu type and the role's RoleList are passed along.
                Function.PopulateManagerTreeNode(myTableSub1, myNode1, "ClassName", "id", "ParentId", 0, "FileName", resType, ((string)myRowRole["RoleList"]));

                // Only the temporary node's first child is moved into ManagerTreeView as a
                // top-level node.
                ManagerTreeView.Nodes.Add(myNode1.ChildNodes[0]);
            }

        }

        // The connection stays open across the loop because every iteration runs a query.
        myDb.Close();

        RoleId.Text = (string)myRowRole["roleId"];
        RoleTitle.Text = (string)myRowRole["Title"];
        AddTime.Text = (string)myRowRole["AddTime"];
        // IsAdmin is compared as text, so only "1" checks the box and any other value clears it.
        string isAdmin = myRowRole["IsAdmin"].ToString();
        if (isAdmin == "1")
        {
            IsAdmin.Checked = true;
        }
        else
        {
            IsAdmin.Checked = false;
        }

        // Level 0 makes OperNode start from the tree's root nodes rather than from a given node.
        OperNode(null, HouTaiTreeView, 0, (string)myRowRole["RoleList"]);

        // Clicking anywhere in the content tree runs the client function OnTreeNodeChecked.
        ManagerTreeView.Attributes.Add("onclick", "OnTreeNodeChecked()");
    }

    protected void ManagerRoleList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The grid is rebound after the page index changes so the new page is filled from fresh
        // data.
        ManagerRoleList.PageIndex = e.NewPageIndex;
        Bind();
    }

    protected void ManagerRoleList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        ManagerRoleList.EditIndex = -1;
        Bind();
    }

    protected void ManagerRoleList_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // This is the server-side check for the "_c" delete key, which RowDataBound also uses to
        // disable DelBt. Cancelling stops the delete.
        if (!ManagerLogin.ValidateRole("D_ManagerRole.aspx_c"))
        {
            e.Cancel = true;
            return;
        }
        int index = e.RowIndex;
        // The first data key of the clicked row is the role id.
        string myId = ManagerRoleList.DataKeys[index].Values[0].ToString();

        DbFactory myDbFactory = new DbFactory();
        IDb myDb = myDbFactory.DriverDb();
        myDb.Open();


        // A manager's roleId holds a comma-wrapped list. The pattern needs a comma on both sides,
        // so id 3 matches ",2,3," but not ",13,".
        int count = myDb.Scalar("count(roleId)", "manager", String.Format("roleId LIKE '%,{0},%'", myId));
        if (count > 0)
        {
            // The connection is closed before the early return because nothing more is read.
            myDb.Close();
            Msg.CssClass = "errorMsg";
            Msg.Text = "组删除出错：还有管理员属于此组";
            Msg.Visible = true;
            MsgUpdatePanel.Update();

            return;
        }

        // The row is deleted only when no manager belongs to the role. The edit panel is then
        // hidden, because the deleted role may be the one open in it.
        myDb.Delete("managerRole", String.Format("RoleId={0}", myId));
        myDb.Close();
        Bind();
        Msg.Text = "组删除成功！";
        Msg.Visible = true;
        ManagerRoleEditPanel.CssClass = "hide";
        MsgUpdatePanel.Update();
        ManagerRoleEditUpdatePanel.Update();
    }

    protected void ManagerRoleList_RowEditing(object sender, GridViewEditEventArgs e)
    {
        ManagerRoleList.EditIndex = e.NewEditIndex;
        Bind();
    }

    protected void ManagerRoleList_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        if (IsValid)
        {
        }

        // Edit mode is left and the grid is rebound.
        ManagerRoleList.EditIndex = -1;
        Bind();
    }

    protected void ManagerRoleList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // The buttons exist only in data rows. The DelBt null check skips the header and footer,
        // and EditBt is assumed present whenever DelBt is.
        Button EditBt = (Button)e.Row.FindControl("EditBt");
        Button DelBt = (Button)e.Row.FindControl("DelBt");
        if (DelBt != null)
        {
            if (!ManagerLogin.ValidateRole("D_ManagerRole.aspx_b"))
            {
                EditBt.Enabled = false;
            }
            if (!ManagerLogin.ValidateRole("D_ManagerRole.aspx_c"))
            {
                DelBt.Enabled = false;
            }
        }
    }

    /// <summary>
    /// 增加新会员组
    /// </summary>
    protected void AddClass_Click(object sender, EventArgs e)
    {
        // IsValid includes CustomValidator1, which rejects a title that already exists.
        if (IsValid)
        {
            if (!ManagerLogin.ValidateRole("D_ManagerRole.aspx_a"))
            {
                Msg.CssClass = "errorMsg";
                Msg.Text = "您无此权限";
                Msg.Visible = true;
                MsgUpdatePanel.Update();
                return;
            }
            DbFactory myDbFactory = new DbFactory();
            IDb myDb = myDbFactory.DriverDb();
            myDb.Open();
            // Each row gives a column name, its value, its database type and a fourth field, which
            // is 32 for the title. SiteLanguage ties the new role to the current site language.
            string[,] myArray ={ 
                                     {"Title", AddRoleTitle.Text,"NVarChar","32"},
                                     {"SiteLanguage",ManageSiteInfo.SiteLanguage(),"int","0"}
                                 };
            myDb.Insert("managerRole", myArray);
            myDb.Close();
            Msg.Text = "会员组添加成功！";
            Msg.Visible = true;
            // The input box is cleared, and both update panels are refreshed because this runs as
            // a partial postback.
            AddRoleTitle.Text = "";
            Bind();
            MsgUpdatePanel.Update();
            ManagerRoleListUpdatePanel.Update();
        }
    }

    protected void CustomValidator1_ServerValidate1(object source, ServerValidateEventArgs args)
    {

        DbFactory myDbFactory = new DbFactory();
        IDb myDb = myDbFactory.DriverDb();
        myDb.Open();
        // Single quotes are doubled so the value can sit inside the SQL literal. Any existing role
        // with that title makes the input invalid.
        int count = myDb.Scalar("count([Title])", "managerRole", string.Format("Title='{0}' ", args.Value.ToString().Replace("'", "''")));
        myDb.Close();
        if (count > 0)
        {
            args.IsValid = false;
        }
        else
        {
            args.IsValid = true;
        }
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        if (IsValid)
        {
            if (!ManagerLogin.ValidateRole("D_ManagerRole.aspx_b"))
            {
                Msg.CssClass = "errorMsg";
                Msg.Text = "您无此权限";
                Msg.Visible = true;
                MsgUpdatePanel.Update();
                return;
            }
            // RoleList is built as entries that each end with a comma, for example "A_x,B_y,",
            // which the comma-based matching in OperNode relies on.
            System.Text.StringBuilder myRes = new System.Text.StringBuilder();


            // Request.Form joins the values of same-named checked boxes with commas. Each group of
            // boxes is appended as one piece followed by a comma, and unchecked groups post
            // nothing.
            if (Request.Form["checkbox1"] != null)
            {
                myRes.AppendFormat("{0},", Request.Form["checkbox1"].ToString());
            }
            if (Request.Form["checkbox2"] != null)
            {
                myRes.AppendFormat("{0},", Request.Form["checkbox2"].ToString());
            }
            if (Request.Form["checkbox3"] != null)
            {
                myRes.AppendFormat("{0},", Request.Form["checkbox3"].ToString());
            }
            if (Request.Form["checkbox4"] != null)
            {
                myRes.AppendFormat("{0},", Request.Form["checkbox4"].ToString());
            }
            if (Request.Form["checkbox5"] != null)
            {
                myRes.AppendFormat("{0},", Request.Form["checkbox5"].ToString());
            }
            if (Request.Form["checkbox6"] != null)
            {
                myRes.AppendFormat("{0},", Request.Form["checkbox6"].ToString());
            }
            if (Request.Form["checkbox7"] != null)
            {
                myRes.AppendFormat("{0},", Request.Form["checkbox7"].ToString());
            }
            if (Request.Form["checkbox8"] != null)
            {
                myRes.AppendFormat("{0},", Request.Form["checkbox8"].ToString());
            }

            //获取内容管理
            if (ManagerTreeView.CheckedNodes.Count > 0)
            {
                foreach (TreeNode myChildNode in ManagerTreeView.CheckedNodes)
                {
                    string myManageTreeViewValue = myChildNode.Value;
                    // A content node value v is skipped when the string already contains "v_", for
                    // example when a posted checkbox entry already starts with that value.
                    if (!myRes.ToString().Contains(myManageTreeViewValue+"_"))
                    {
                        myRes.AppendFormat("{0},", myManageTreeViewValue);
                    }
                }
            }

            //获取后台管理
            if (HouTaiTreeView.CheckedNodes.Count > 0)
            {
                foreach (TreeNode myChildNode in HouTaiTreeView.CheckedNodes)
                {
                    string myResValue = myChildNode.Value;
                    // Back-end tree values are appended without that check.
                    myRes.AppendFormat("{0},", myResValue);
                }
            }

            DbFactory myDbFactory = new DbFactory();
            IDb myDb = myDbFactory.DriverDb();
            myDb.Open();
            // The admin flag is stored as the integer 0 or 1.
            string isAdmin = "0";

            //是否允许登录管理员系统
            if (IsAdmin.Checked)
            {
                isAdmin = "1";
            }

            //更新权限

            int editRoleId;
            // The role id comes from EditId, which RowCommand set when the edit panel was opened.
            int.TryParse(EditId.Value, out editRoleId);
            string[,] myArray ={ 
                                     {"Title", RoleTitle.Text.ToString(),"NVarChar","32"},
                                     {"RoleList", myRes.ToString(),"NText","0"},
                                     {"IsAdmin", isAdmin,"int","0"}
                                 };
            // Title, RoleList and IsAdmin are overwritten as a whole, so any right left unchecked
            // is removed from the role.
            myDb.Update("managerRole", myArray, String.Format("roleId ={0}", editRoleId));
            myDb.Close();

            // After saving, the grid and both trees are rebuilt from the stored row, so the checks
            // shown match what was written.
            ManagerTreeView.Nodes.Clear();
            Bind();
            EditBind();

            Msg.Text = "管理员组权限定义成功！";
            Msg.Visible = true;
            MsgUpdatePanel.Update();
            ManagerRoleListUpdatePanel.Update();
        }
    }

    protected void ManagerRoleList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // For "editManagerRole", CommandArgument carries the role id.
        string actiType = e.CommandName;
        string key = e.CommandArgument.ToString();
        switch (actiType)
        {
            case "editManagerRole":
                // An empty CssClass removes the "hide" class and shows the edit panel.
                ManagerRoleEditPanel.CssClass = "";
                EditId.Value = key;
                EditBind();

                break;
        }

        // The edit panel is refreshed for every command, not just the edit command.
        ManagerRoleEditUpdatePanel.Update();
    }

    //网站存储了xml文件中的根节点,相当于不存在,但其下面的子节点却成了真正的根节点。
    protected void OperNode(TreeNode myTreeNode, TreeView myTreeView, int i, string listStr)
    {
        // At level 0, myTreeNode is ignored and may be null. Root values are matched as plain
        // substrings of listStr. Deeper values must be followed by a comma, so "B_a" is not
        // checked by "B_ab,". Nodes are only ever checked, never unchecked, because the trees are
        // rebuilt fresh before this runs.
        if (i == 0)
        {
            foreach (TreeNode childTreeNode in myTreeView.Nodes)
            {
                if (listStr.Contains(childTreeNode.Value))
                {
                    childTreeNode.Checked = true;
                }
                if (childTreeNode.ChildNodes.Count > 0)
                {
                    OperNode(childTreeNode, myTreeView, 1, listStr);
                }
            }
        }
        else
        {
            foreach (TreeNode childTreeNode in myTreeNode.ChildNodes)
            {
                if (listStr.Contains(childTreeNode.Value+","))
                {
                    childTreeNode.Checked = true;
                }
                if (childTreeNode.ChildNodes.Count > 0)
                {
                    OperNode(childTreeNode, myTreeView, 1, listStr);
                }
            }
        }
    }

    protected void ManagerRoleEditUpdatePanel_Init(object sender, EventArgs e)
    {
        // Whenever the edit update panel initializes, a startup script is registered that calls
        // clearCheckboxTitle. The key prevents it from being registered twice in one request.
        string script = "clearCheckboxTitle();";
        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "clearCheckboxTitle", script, true);
    }
}

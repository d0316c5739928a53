/*
 * Lists site templates, which are folders under ~/Template, in a GridView and marks the one named
 * in App_Data/DefaultTemplate.txt; an administrator can enable, reinstall or delete a template.
 * Enabling and updating both run TemplateEnabled. It clears the non-Default subfolders of
 * ~/Master, copies the template folder in, converts each top-level .htm file of each subfolder
 * into a .master page through ParseTemplate, and records the template name. When that throws,
 * TemplateList_RowCommand counts the failure in Session["TemplateNum"] and registers a script that
 * posts the same command again, giving up after the count passes 5. Every postback first runs
 * PostLogin, which checks the manager name kept in a hidden field and the session password against
 * the manager table.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;

public partial class manage_Template : System.Web.UI.Page
{
    //读取当前使用的模板
    protected string _defaultTemplate;
    protected string _strCMD;
    protected void Page_Load(object sender, EventArgs e)
    {

        //设定信息框CSS
        Msg.CssClass = "msg";
        //读取当前使用的模板
        _defaultTemplate = PelsaVio.Web.FSO.ReadFile(Server.MapPath("~/App_Data/DefaultTemplate.txt")).ToString().Trim();
        // Hidden on every request; only a handler that reports a result makes it visible again.
        Msg.Visible = false;
        if (!IsPostBack)
        {
            string managerName = (string)Session["ManagerName"];
            if (managerName != null)
            {
                // Copies the session's manager name into a hidden field on first load so that each
                // later postback can re-verify it in PostLogin.
                PostMangerName.Value = managerName;
            }
            Bind();
        }
        else
        {
            // Page_Load runs before control events, so this re-verification happens before any row
            // command is handled.
            PostLogin();
        }


    }
    //邦定模板列表
    protected void Bind()
    {
        string templateDir = Server.MapPath("~/Template/");
        SortedList templateListSortedList = PelsaVio.Web.FSO.FolderLsit(templateDir);
        //绑定模板列表
        TemplateList.DataSource = templateListSortedList;
        TemplateList.DataBind();
        //为模板安装状态计数器赋值
        if (Session["TemplateNum"] == null)
        {
            // Initialised here so that the (int) unboxing in the install retry handlers finds a
            // number.
            Session["TemplateNum"] = 0;
        }

    }
    //模板列表GridView翻页事件
    protected void TemplateList_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        TemplateList.PageIndex = e.NewPageIndex;
        Bind();
    }
    //模板列表GridView行数据邦定事件
    protected void TemplateList_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        //标记已启用的模板
        Label lable = (Label)e.Row.Cells[0].FindControl("TemplateFolderLable");
        //标记当前使用的模板
        if (lable != null)
        {
            string templateFolderName = lable.Text;
            CheckBox currentCheckBox = (CheckBox)e.Row.FindControl("TemplateCheckBox");
            // Only the row whose folder label equals the recorded default template gets its check
            // box ticked.
            if (templateFolderName == _defaultTemplate.Trim())
            {
                currentCheckBox.Checked = true;
            }
        }
        //处理没有编辑和删除权限
        Button enabledBt = (Button)e.Row.FindControl("EnabledBt");
        Button updateBt = (Button)e.Row.FindControl("UpdateBt");
        Button delBt = (Button)e.Row.FindControl("DelBt");
        //只要其中有一个权限为空时，表示当前浏览行不为数据行，可以省略编辑和删除权限控制
        if (delBt != null)
        {
            // The same role keys are checked again on the server in TemplateList_RowCommand, so
            // disabling buttons here affects only what is shown.
            if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Template.aspx_a"))
            {
                enabledBt.Enabled = false;
            }
            if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Template.aspx_b"))
            {
                updateBt.Enabled = false;
            }
            if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Template.aspx_c"))
            {
                delBt.Enabled = false;
            }
        }
    }
    //模板列表GridView行命令
    protected void TemplateList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        string commandName = e.CommandName;
        string commandArgument = e.CommandArgument.ToString();
        //根据不同命令名称执行不同命令操作
        switch (commandName)
        {
            case "TemplateEnabled":
                if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Template.aspx_a"))
                {
                    Msg.CssClass = "errorMsg";
                    Msg.Text = "您无此权限";
                    Msg.Visible = true;
                    MsgUpdatePanel.Update();
                    return;
                }
                try
                {
                    TemplateEnabled(commandArgument);
                    Msg.Text = "模板启用成功！";
                    // A successful install resets the retry counter so that later failures start
                    // counting from zero.
                    Session["TemplateNum"] = 0;
                }
                catch
                {
                    int templateNum = (int)Session["TemplateNum"];
                    templateNum++;
                    // Worked example: with the counter at 0, the first failure makes it 1 and
                    // schedules an automatic repost. Failures two to five do the same, and the
                    // sixth consecutive failure makes it 6, which is greater than 5, so the error
                    // is shown and the counter reset. That allows at most five automatic retries.
                    if (templateNum > 5)
                    {
                        Msg.CssClass = "errorMsg";
                        Msg.Text = "启用模板失败，可能对 /master 目录操作权限不足";
                        Session["TemplateNum"] = 0;
                        Msg.Visible = true;
                        MsgUpdatePanel.Update();
                        return;
                    }
                    else
                    {
                        Session["TemplateNum"] = templateNum;
                        Msg.Text = "正在启用模板，请稍等。。。";
                        //刷新当前页
                        System.Web.UI.ClientScriptManager cs =  this.Page.ClientScript;
                        // GetPostBackEventReference builds the client call that posts back as the
                        // clicked button, so the startup script re-fires the same row command once
                        // the partial render finishes.
                        String cstext = cs.GetPostBackEventReference(e.CommandSource as Control, "") + ";";
                        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "reload", cstext, true);
                    }


                }
                Msg.Visible = true;
                MsgUpdatePanel.Update();
                break;

            case "UpdateTemplate":
                if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Template.aspx_b"))
                {
                    Msg.CssClass = "errorMsg";
                    Msg.Text = "您无此权限";
                    Msg.Visible = true;
                    MsgUpdatePanel.Update();
                    return;
                }
                try
                {
                    // Reinstalling runs the same routine as enabling, so the copy and conversion
                    // are simply repeated for the chosen folder.
                    TemplateEnabled(commandArgument);
                    Msg.Text = "模板更新成功！";
                    Session["TemplateNum"] = 0;
                }
                catch
                {
                    int templateNum = (int)Session["TemplateNum"];
                    templateNum++;
                    if (templateNum > 5)
                    {
                        Msg.CssClass = "errorMsg";
                        Msg.Text = "更新模板失败，可能对 /master 目录操作权限不足";
                        Session["TemplateNum"] = 0;
                        Msg.Visible = true;
                        MsgUpdatePanel.Update();
                        return;
                    }
                    else
                    {
                        Session["TemplateNum"] = templateNum;
                        Msg.Text = "正在更新模板，请稍等。。。";
                        //刷新当前页
                        System.Web.UI.ClientScriptManager cs = this.Page.ClientScript;
                        String cstext = cs.GetPostBackEventReference(e.CommandSource as Control, "") + ";";
                        ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "reload", cstext, true);
                    }
                }
                Msg.Visible = true;
                MsgUpdatePanel.Update();
                break;

            case "DeleteTemplate":
                if (!PelsaVio.Web.ManagerLogin.ValidateRole("D_Template.aspx_c"))
                {
                    Msg.CssClass = "errorMsg";
                    Msg.Text = "您无此权限";
                    Msg.Visible = true;
                    MsgUpdatePanel.Update();
                    return;
                }
                try
                {
                    // A failed delete is not retried; it only reports an error.
                    DeleteTemplate(commandArgument);
                    Msg.Text = "模板删除成功！";
                }
                catch
                {
                    Msg.CssClass = "errorMsg";
                    Msg.Text = "模板删除失败，请重试一次！";
                }
               MsgUpdatePanel.Update();
               Msg.Visible = true;
               break;

            default:
                // Commands that match no case, such as GridView paging, still refresh the message
                // panel.
                MsgUpdatePanel.Update();
                break;
        }
    }
    //一键安装模板
    protected void TemplateEnabled(string commandArgument)
    {
        //从template目录复制模板到master目录
        //当前模板目录
        string templateDir = Server.MapPath(string.Format("~/Template/{0}/", commandArgument));
        //母版页目录
        string masterDir = Server.MapPath("~/Master/");
        //读取母版页目录子文件夹
        DirectoryInfo masterDirectoryInfo = new DirectoryInfo(masterDir);
        // The subfolders are read before anything is copied in.
        DirectoryInfo[] masterSubDirectoryInfo = masterDirectoryInfo.GetDirectories();
        //删除非默认母版页目录除外的子目录及文件
        foreach (DirectoryInfo d in masterSubDirectoryInfo)
        {
            string dirPath = d.FullName;
            // The test is a case-sensitive substring match, so every folder whose name contains
            // Default is kept and every other folder is deleted.
            if (!d.Name.Contains("Default"))
            {
                PelsaVio.Web.FSO.Del(dirPath);

            }
        }
        //从模板目录复制文件到母版目录
        PelsaVio.Web.FSO.Copy(templateDir, masterDir);
        //从新读取模板文件进行安装处理
        masterDirectoryInfo = new DirectoryInfo(masterDir);
        // Listed again so that the folders just copied are included in the conversion loop.
        masterSubDirectoryInfo = masterDirectoryInfo.GetDirectories();
        //遍历各个子目录
        foreach (DirectoryInfo d in masterSubDirectoryInfo)
        {
            //获取子目录的里htm后扩展名的文件
            FileInfo[] FileInfoList = d.GetFiles("*.htm", SearchOption.TopDirectoryOnly);
            //读取htm文件内容，进行搜索替换操作
            foreach (FileInfo fileInfo in FileInfoList)
            {
                //读取模板文件的完整路径
                string templatePath = fileInfo.FullName;
                //读取htm的模板内容
                string templateCont = PelsaVio.Web.FSO.ReadFile(templatePath);
                //解析母版页模板
                string masterCont = ParseTemplate(templateCont, d);
                //写入母版文件
                PelsaVio.Web.FSO.WriteFile(templatePath, masterCont);
                //修改文件的后缀名为.master
                fileInfo.MoveTo(templatePath.Replace(fileInfo.Extension, ".master"));
            }
        }

        //记录当前默认模板值
        PelsaVio.Web.FSO.WriteFile(Server.MapPath("~/App_Data/DefaultTemplate.txt"), commandArgument);
        _defaultTemplate = commandArgument;
        Bind();

    }

    //解析母版页模板
    //•$HeadContent$：引用模板的 head 内容
    //•$BodyContent$：引用模板的 body 内容
    protected string ParseTemplate(string inputTemplateStr, DirectoryInfo languageDirectoryInfo)
    {
        //处理开始及结束标签
        StringBuilder builder = new StringBuilder(inputTemplateStr);
        // Must run before the generic <% replacement, or the tag would become
        // <shanRui:contentplaceholder. For example, <%Menu%> becomes <shanRui:Menu runat="server"
        // />, and <%contentplaceholder id="x"%> becomes <asp:contentplaceholder id="x"
        // runat="server" />.
        builder.Replace("<%contentplaceholder", "<asp:contentplaceholder");
        builder.Replace("<%", "<shanRui:");
        builder.Replace("%>", " runat=\"server\" />");
        string templateStr = builder.ToString();
        //去掉title标记，因为母版页不需要title标记
        templateStr = Regex.Replace(templateStr, "<title[\\S\\s]*?>[\\S\\s]*?</title>", "");
        //去掉meta标记，因为母版页不需要meta标记
        templateStr = Regex.Replace(templateStr, "<meta[\\S\\s]*?>[\\S\\s]*?</meta>", "");
        // The first pass removes meta elements that have a closing tag; this pass removes the
        // remaining standalone meta tags.
        templateStr = Regex.Replace(templateStr, "<meta[\\S\\s]*?>", "");
        //分离head及body标记内容
        string headCont = "";
        string bodyCont = "";

        // Group 1 captures the inner text up to the first </head>; when there is no match,
        // headCont stays empty, and the same holds for the body below.
        Regex regexHead = new Regex(@"<head[\S\s]*?>([\S\s]*?)</head>");
        Match matchHead = regexHead.Match(templateStr);
        if (matchHead.Success)
        {
            Group groupContent = matchHead.Groups[1];
            // Only carriage returns and line feeds are trimmed from the ends; spaces and tabs
            // remain.
            headCont = groupContent.Value.Trim('\n', '\r');
        }

        Regex regexBody = new Regex(@"<body[\S\s]*?>([\S\s]*?)</body>");
        Match matchBody = regexBody.Match(templateStr);
        if (matchBody.Success)
        {
            Group groupContent = matchBody.Groups[1];
            bodyCont = groupContent.Value.Trim('\n', '\r');
        }

        //循环替换内容中的相对路径
        foreach (DirectoryInfo subDir in languageDirectoryInfo.GetDirectories())
        {
            string dirName = subDir.Name.ToString();
            string folderLanguageName = languageDirectoryInfo.Name.ToString();
            // Worked example: for language folder cn with subfolder images, "images/a.gif" becomes
            // "master/cn/images/a.gif" in both head and body.
            headCont = headCont.Replace(dirName + "/", string.Format("master/{0}/{1}/", folderLanguageName, dirName));
            bodyCont = bodyCont.Replace(dirName + "/", string.Format("master/{0}/{1}/", folderLanguageName, dirName));
            //替换css文件中的绝对地址引用
            string parse = String.Format(@"master/{0}/(?<filePath>{1}/[\S\s]*?.css)", folderLanguageName, dirName);
            // Reverses the rewrite for stylesheet links in the head only, so
            // "master/cn/css/site.css" becomes "css/site.css" again.
            headCont = Regex.Replace(headCont, parse, "${filePath}");
        }

        //读取母版页模板
        string masterPageTemplatePath = Server.MapPath("~/App_Data/Template.master");
        string masterPageTemplate = PelsaVio.Web.FSO.ReadFile(masterPageTemplatePath);
        //替换
        masterPageTemplate = masterPageTemplate.Replace("$HeadContent$", headCont);
        // The shell file in App_Data supplies everything outside the two placeholders; if a
        // placeholder is missing, that content is dropped.
        masterPageTemplate = masterPageTemplate.Replace("$BodyContent$", bodyCont);
        //返回结果
        return masterPageTemplate;
    }

    //删除模板
    protected void DeleteTemplate(string commandArgument)
    {
        string folderPath = Server.MapPath(string.Format("~/Template/{0}/", commandArgument));
        // Deletes the whole template folder; an exception here goes to the caller's catch, which
        // reports a failure.
        PelsaVio.Web.FSO.Del(folderPath);
        Bind();
    }
    //隐藏登录 
    protected void PostLogin()
    {
        PelsaVio.Data.DbFactory db = new PelsaVio.Data.DbFactory();
        //将Idb更换为任一数据库类，比如Access: Data.Access.AccessDb
        PelsaVio.Data.IDb SqlDb = db.DriverDb();
        SqlDb.Open();
        //隐藏登录验证
        string postMangerName = PostMangerName.Value;
        // The password comes from session, not from the form; single quotes are doubled below so
        // that both values stay inside their quoted literals.
        string postPassword = (string)Session["password"];
        if (postMangerName != null)
        {
            postMangerName = postMangerName.Replace("'", "''");
        }
        if (postPassword != null)
        {
            postPassword = postPassword.Replace("'", "''");
        }
        // Counts manager rows whose name and password both match; null values are formatted as
        // empty strings.
        int count = SqlDb.Scalar(
                "count('ManagerName')",
                "manager",
                string.Format("ManagerName='{0}' AND Password='{1}'", postMangerName, postPassword)
                );
        SqlDb.Close();
        if (count > 0)
        {
            // Set only on a match; nothing here clears it when the check fails.
            Session["managerLogin"] = true;
        }
    }
}

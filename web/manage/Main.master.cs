/*
 * Master page for the management screens. Each request is gated through ManagerLogin.Validate.
 * When it passes, the page shows the signed-in name and copies the role list and admin flag from
 * session into hidden fields for client script. On first load it fills the site-language selector
 * and the branding. Changing the language saves it and reloads the desktop page. The cache button
 * empties the application cache and records a new update time.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PelsaVio.Web;
public partial class manage_Main : System.Web.UI.MasterPage
{
    // The sign-in gate runs at the master's Init, before any content page's Load.
    protected void Page_Init(object sender, EventArgs e)
    {
        ManagerLogin.Validate();
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Session values are read only after validation succeeds.
        if (ManagerLogin.Validate())
        {            
            UserNameMessage.Text = this.Session["ManagerName"] + "&nbsp;您好！";
            if (this.Session["RoleList"] == null)
            {
                ManagerLogin.Out(); 
            }
            
            MangerRoleId.Value = this.Session["RoleList"].ToString();           
            IsAdmin.Value =this.Session["IsAdmin"].ToString();
        }
        // Bind runs only on the first request, and postbacks keep the bound list through view
        // state.
        if (!IsPostBack)
        {
           
            Bind();
        }
       if (MasterScriptManager.IsInAsyncPostBack)
       {
           //在更新Panel内部产生的Script 已经由Ajax框架向服务器端发出
           //请求进行PostBack的处理方式（异步更新），必须使用如下形式：
           string js = "ShowMsg();";
           ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "showMsg", js, true);
       }
    }
    protected void LoginOut_Click(object sender, EventArgs e)
    {
        ManagerLogin.Out();
    }
    protected void Bind()        
    {
        System.Collections.SortedList sList = ManageSiteInfo.SiteLanguageList();
        // The entry under key "900" is dropped from the choices before binding.
        sList.Remove("900");
        SiteLanguageList.DataSource = sList;
        // Entries of a SortedList bind as key/value pairs, so the key becomes the stored value and
        // the value becomes the shown text.
        SiteLanguageList.DataTextField = "value";
        SiteLanguageList.DataValueField = "key";
        SiteLanguageList.DataBind();
        SiteLanguageList.SelectedValue = ManageSiteInfo.SiteLanguage();
        SiteLanguageStr.Text = SiteLanguageList.SelectedItem.Text;
        LogoImg.ImageUrl = "Images/Logo.jpg";
        string logoPath = this.Server.MapPath("Images/Logo.jpg");
        string imagePath = this.Server.MapPath("Images/LoginBg.jpg");
        SrLink.NavigateUrl = "http://www.cms-vendor.example/";
        SrLink.Target = "_blank";
        CopyRight.Text = "Powered by <a href=\"http://www.cms-vendor.example/\">GalteNex.Net</a> Version 2009 &copy;2006-2008 闪睿企业网站管理系统.";
        SrLink.Visible = true;
        CopyRight.Visible = true;
        LogoImg.Visible = true;
        // FSO.FileSize returns a string, so the sizes are compared as text against fixed values.
        // If either image differs, a startup script shows an alert and moves the browser to an
        // external site.
        if (FSO.FileSize(logoPath) != "9206" || FSO.FileSize(imagePath) != "42740")
        {

            string js = "alert('闪睿官方提示:\\n您可能是盗版受害者！\\n请到官方网站www.cms-vendor.example免费下载正版系统');window.location='http://www.cms-vendor.example/';";
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "showMsg", js, true);
        }
    }
    protected void SiteLanguageList_SelectedIndexChanged(object sender, EventArgs e)
    {
        ManageSiteInfo.SetSiteLanguage(SiteLanguageList.SelectedValue);
        SiteLanguageStr.Text = SiteLanguageList.SelectedItem.Text;
        // Passing true ends the response, so the label text set just above is not rendered.
        this.Response.Redirect("Desktop.aspx", true);
    }
    protected void ClearCacheButton_Click(object sender, EventArgs e)
    {
        System.Collections.IDictionaryEnumerator ide = this.Cache.GetEnumerator();
        while (ide.MoveNext())
        {
            // Every cache entry is removed by its key, including entries other pages stored.
            this.Cache.Remove(ide.Key.ToString());
        }
        string hrPath = System.Web.HttpContext.Current.Server.MapPath("~/App_Data/HTMLUpdateTime.txt");
        // The current time is written to App_Data/HTMLUpdateTime.txt as its new content, and the
        // button then shows a yellow success label.
        FSO.WriteFile(hrPath, DateTime.Now.ToString());
        ClearCacheButton.Text = "清除缓存&更新静态页 成功!";
        ClearCacheButton.BackColor = System.Drawing.Color.Yellow;
    }
}

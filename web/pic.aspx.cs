/*
 * Lists the pictures of one section, chosen by the FileName query value, in a paged grid with a
 * side menu and breadcrumb trail. Page_PreInit picks a master page, Page_Load applies pager and
 * layout settings, and Bind reads the section, its sub-sections and the current page of pictures
 * from the database. A pager page change sets the new index in PageChanging, and Bind then queries
 * that page.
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
namespace ASP
{
	public class Pic : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
	{
		protected PelsaVio.Control.SideMenu PageSideMenu;
		protected Literal SiteMapPath;
		protected Label PlealseLogin;
		protected PelsaVio.Control.MemberLogin MemberLogin1;
		protected Panel NoLoginPanel;
		protected Literal PageMainContentTitle;
		protected DataList PicList;
		protected Wuqi.Webdiyer.AspNetPager PicListPager;
		protected Panel LoginPanel;
		protected string picListTitle;
		
		/// <summary>
		/// Layout defaults, replaced by the Pic* settings in Page_Load; rows times columns is the
		/// page size.
		/// </summary>
		protected int _rowNum = 5;
		protected int _columnsNum = 3;
		protected int _width = 100;
		protected int _height = 100;
		protected int _titleLength = 10;
		protected int _shortContentLength = 30;
		//语言初始化
		protected override void InitializeCulture()
		{
			this.UICulture = Website.GetUICulture();
		}
		
		
		//创建母版
		void Page_PreInit(object sender, EventArgs e)
		{
			
			
			//专门的母版 
			string FileName = Request.QueryString["FileName"].Trim();
			string Language = Website.GetLanguage();
			// Masters are looked up per UI culture, e.g. culture C gives the folder "~/Master/C".
			string rootMasterUrl = String.Format("~/Master/{0}",Website.GetUICulture());
			
			string masterUrl;
			// Only lowercase letters, digits and underscores, up to 30, may form a file name; for
			// FileName "photos" and language L the path becomes "{root}/photos-2_L.master".
			if (Strings.RegexValid(FileName,@"^[a-z0-9_]{0,30}$"))
			{
				masterUrl = String.Format("{0}/{1}-2_{2}.master",rootMasterUrl,FileName,Language);
				if (FSO.FileValid(Server.MapPath(masterUrl)))
				{
					this.MasterPageFile = masterUrl;
					return;
				}
			}
			
			//产品专用母版
			masterUrl = String.Format("{0}/Product.master",rootMasterUrl);
			if (FSO.FileValid(Server.MapPath(masterUrl)))
			{
				this.MasterPageFile = masterUrl;
				return;
			}
			
			
			//元素专用母版
			masterUrl = String.Format("{0}/Page.master",rootMasterUrl);
			if (FSO.FileValid(Server.MapPath(masterUrl)))
			{
				this.MasterPageFile = masterUrl;
				return;
			}
			//默认母版
			this.MasterPageFile = "~/Master/Default/Page.master";
		
		}
		protected void Page_Load(object sender, EventArgs e)
		{
			//设定页面滚动条定位
			this.MaintainScrollPositionOnPostBack = true; 
			//载入分页
			PicListPager.EnableUrlRewriting = Website.IsURLRewriter();
			PicListPager.UrlRewritePattern = "./%FileName%-2_%Language%_{0}."+Website.HTMLExtension();
			
			
			// Bind replaces this count with the number of matching pictures when the section is
			// found.
			PicListPager.RecordCount = 583640 ;
			
			//分页提示
			PicListPager.PageIndexOutOfRangeErrorMessage = this.GetGlobalResourceObject("WebResourcesGlobal","PageIndexOutOfRangeErrorMessage").ToString();
            PicListPager.InvalidPageIndexErrorMessage = this.GetGlobalResourceObject("WebResourcesGlobal","InvalidPageIndexErrorMessage").ToString();
            PicListPager.SubmitButtonText = this.GetGlobalResourceObject("WebResourcesGlobal","PagerSubmitButtonText").ToString();

			
			//初始化数据
			try
			{
				// All settings share one try, so a bad value stops the assignments after it while
				// the earlier ones stay applied.
				_rowNum = Convert.ToInt32(Website.GetMenuConfigHtmlValue("PicRowNum"));
				_columnsNum = Convert.ToInt32(Website.GetMenuConfigHtmlValue("PicColumnsNum"));
				_width = Convert.ToInt32(Website.GetMenuConfigHtmlValue("PicListWidth"));
				_height = Convert.ToInt32(Website.GetMenuConfigHtmlValue("PicListHeight"));
				_titleLength = Convert.ToInt32(Website.GetMenuConfigHtmlValue("PicListTitleLength"));
				_shortContentLength = Convert.ToInt32(Website.GetMenuConfigHtmlValue("PicListShortContentLength"));
			}
			catch{}
			// With the defaults, 5 rows by 3 columns gives 15 pictures per page.
			PicListPager.PageSize = _rowNum * _columnsNum;
			PicList.RepeatColumns = _columnsNum;
			
			
			// Content is bound here only on postbacks; a page change also calls Bind from
			// PicListPager_PageChanged.
			if (IsPostBack)
			{
				this.Bind();
			}
		}
		
		//绑定正文内容
		protected void Bind()
		{
			//获取URL栏目名称
			string FileName = Request.QueryString["FileName"].Trim();
			Boolean isValid = Strings.RegexValid(FileName,@"^[a-z0-9_]{0,30}$");
			if (isValid)
			{
				/*
				 * 需要从数据库里读取的数据
				 * 栏目名称
				 * 
				 * */
				
				//创建数据库
				DbFactory Fact = new DbFactory();
				IDb db = Fact.DriverDb();
				db.Open();
				try
				{
				
					//获取选择的数据项
					DataRow mdr = db.TopRow("MenuId,ClassName,PicClassId","picClass",
					                        string.Format("FileName='{0}' AND SiteLanguage={1} ",FileName,Website.GetLanguage()),"");
					if (mdr != null)
					{

					
						 //修改TITLE
						this.Page.Title = String.Format("{0} - {1}",(string)mdr["ClassName"],Website.GetHtmlValue("WebsiteTitle"));
						//设置专题名称
						this.picListTitle = (string)mdr["ClassName"];
						this.PageMainContentTitle.Text = this.picListTitle;
					
					
						//获取分类
					
						DataTable rsClassList = db.DataTable("ClassName,FileName,ParentId,PicClassId", "picClass", String.Format("MenuId={0}",(string)mdr["MenuId"]),"OrderId ASC");
						//显示左边菜单
						PageSideMenu.MenuAttributer = "pic";
						PageSideMenu.DataSource = rsClassList;
						PageSideMenu.DataBind();
					
						string homeUrl;
						if (Website.IsURLRewriter())
						{
							homeUrl = String.Format("index_{0}.{1}",Website.GetLanguage(),Website.HTMLExtension());
						}else
						{
							homeUrl = String.Format("Index.aspx?Language={0}",Website.GetLanguage());
						}
						//导航目录
						this.SiteMapPath.Text = String.Format("<a href=\"{0}\" >{1}</a>{2}",homeUrl,this.GetGlobalResourceObject("WebResourcesGlobal","TopPageName"),Function.PopulateSiteMapPath(rsClassList,
					                                                                                                                    "ClassName",
					                                                                                                                    "PicClassId",
					                                                                                                                    "ParentId",
					                                                                                                                    (string)mdr["PicClassId"],
					                                                                                                                    "FileName",
					                                                                                                                    "2"));
					
							//获取子类
						string ClassId = (string)mdr["PicClassId"];
						// Collects the section's class id together with the ids below it, so
						// pictures of sub-sections are listed too.
						string ChildIdList = Function.ChildIdList(rsClassList,"PicClassId","ParentId",ClassId,true);
						//图片总条数
					
					
					
						string Condition = String.Format("MenuId={0} AND PicClassId IN({1})",(string)mdr["MenuId"],ChildIdList);
					
						// The total is set before the paged query so the pager knows how many
						// pages exist for the given page size.
						PicListPager.RecordCount = db.Scalar("count(PicId)","PicList",Condition);
					
						//图片列表
						DataTable rsList = db.DataTablePageSplit("ClassName,PicId,Title,PicPathSmall,PicShortContent,FileName",
						                                      "PicList",
						                                      Condition,
						                                      "AddTime DESC,PicClassId ASC,OrderId ASC",
						                                      PicListPager.CurrentPageIndex.ToString(),
						                                      PicListPager.PageSize.ToString(),"PicId");
					


					
					
					
					
					
					
						PicList.DataSource = rsList;
						PicList.DataBind();
					
						 //需要登陆才能浏览
					    PlealseLogin.Text =  this.GetGlobalResourceObject("WebResourcesGlobal","PlealseLoginText").ToString();
						//读取角色
						DataRow mdr1 = db.TopRow("Encrypt","menu",
					                        				string.Format("MenuId={0}",(string)mdr["MenuId"]),"");
						// The role string combines the fixed "2_" prefix with the class id, and is
						// checked against the menu's Encrypt value.
						string Role = String.Format("2_{0}_a",(string)mdr["PicClassId"]);
						if (MemberLogin.RoleValidate((string)mdr1["Encrypt"],Role))
						{
							// Only when RoleValidate returns true are these panels switched;
							// otherwise they keep their markup visibility.
							this.NoLoginPanel.Visible = true;
							this.LoginPanel.Visible = false;
						}
					
					}
				
				}
				finally
				{
					//关闭数据库
					db.Close();
				}
			}
		}
		
		
		//页面事件
		protected void PicListPager_PageChanged(object src, EventArgs e)
		{
            //执行查询
            Bind(); 
		}
		
		protected void PicListPager_PageChanging(object src, Wuqi.Webdiyer.PageChangingEventArgs e)
		{
			// Storing the new index here lets the Bind called from PageChanged query the requested
			// page.
			this.PicListPager.CurrentPageIndex = e.NewPageIndex;
		}
		
		
	}
	
}

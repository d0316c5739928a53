/*
 * Shows the shopping cart held in CartObj: a numeric product id from the query string is added to
 * the cart, the cart's ids select rows from ProductList for the grid, and quantities times prices
 * give the total that is stored back and shown. Every grid edit, row delete and the clear button
 * first changes CartObj and then calls Bind again, so the grid and total always come from the
 * current cart.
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
	public class Cart : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
	{
		protected Literal CartTtitle;
		protected GridView GoodsList;
		protected Label Gross;
		protected Button ExitButton;
		protected Button CharButton;
		protected Button NextButton;
		protected HtmlForm form1;
		
	    /// <summary>
	    /// Default currency sign; it is kept when the MoneyUnit setting cannot be read, because
	    /// Page_Load ignores that failure.
	    /// </summary>
	    protected string _moneyUnit = "￥";
	    
	    
	    protected override void InitializeCulture()
        {
            this.UICulture = Website.GetUICulture();
        }
		protected void Page_Load(object sender, EventArgs e)
		{
			try
			{
				_moneyUnit = Website.GetMenuConfigHtmlValue("MoneyUnit");
			}catch{}
			
			
			
			// Binding only on the first request keeps the grid's edit and delete postbacks from
			// rebinding before their handlers run; each handler calls Bind itself.
			if (!IsPostBack)
			{
				Bind();
			}
		}
		
		
		
		//绑定数据
		protected void Bind()
		{
		    //获取ID
		    string Id1 = (Request.QueryString["id"] ?? "").Trim();
		    
		    
		    // On postback the URL id is replaced by "0", so the product named in the query string
		    // is not added again on each edit, delete or clear.
		    if (IsPostBack)
            {
                Id1 = "0";
            }
		    //判断ID号是否合法
            bool isValid = Strings.RegexValid(Id1,"^[0-9]{0,10}$");
            // The pattern allows up to ten digits, including none, so a missing id also passes to
            // CartObj.Add.
            if (isValid)
            {
                //添加到ID
                CartObj.Add(Id1);
            }
            
		    
		    //查询数据库
		    DbFactory Fact = new DbFactory();
			IDb db = Fact.DriverDb();
			db.Open();
			string ids = CartObj.IdList();
			DataTable rs1 = db.DataTable("ProductId,ProductName,ProductNumber,Price,FileName","ProductList",
				                        string.Format("ProductId IN({0})",ids),"AddTime DESC");
			
			
			db.Close();
			
			
			this.GoodsList.DataSource = rs1;
			this.GoodsList.DataBind();
			
			
			//计算总价
			float allPrice = 0;
			for (int i = 0;i < rs1.Rows.Count;i++)
            {
                DataRow mdr = rs1.Rows[i];
				// Each row adds quantity times price; for example quantity 2 at 10.5 plus quantity
				// 1 at 3 gives 24, shown as "24.00".
				allPrice = allPrice + (CartObj.GetGoodsNum(mdr["ProductId"].ToString()) * Convert.ToSingle(mdr["Price"]));
			}
			
			//写入总价
			CartObj.SetGross(allPrice);
			
			// Text is the localized label, then the currency sign, then the total with two
			// decimals.
			this.Gross.Text = this.GetLocalResourceObject("Gross.Text").ToString() + _moneyUnit + allPrice.ToString("0.00");
				
			
			//绑定下一步按钮
			this.NextButton.Attributes.Add("OnClick",String.Format("window.location=\"Order.aspx?Language={0}\";return false;",Website.GetLanguage()));
		}
		
		
		
		
		protected void GoodsList_RowUpdating(object sender, GridViewUpdateEventArgs e)
		{
		    //获取编号
		  	string Code = this.GoodsList.DataKeys[e.RowIndex].Values[0].ToString();
		    
		    //处理错误
		    try
			{
				//修改数量
				int Num = Convert.ToInt32(((TextBox)this.GoodsList.Rows[e.RowIndex].FindControl("GoodsNum")).Text);
				// A quantity that is not a valid integer throws in Convert.ToInt32 and is ignored,
				// leaving the cart as it was.
				CartObj.UpDate(Code,Num);
			}
			catch{}
			//再次绑定
			Bind();
		}
		
		protected void GoodsList_RowCommand(object sender, GridViewCommandEventArgs e)
		{
		}
		
		protected void GoodsList_RowDeleting(object sender, GridViewDeleteEventArgs e)
		{
			
			string Code = this.GoodsList.DataKeys[e.RowIndex].Values[0].ToString();
		    //获取产品编号
			CartObj.Del(Code);
			//再次绑定
			Bind();
		}
		
		//清空
		protected void CharButton_Click(object sender, EventArgs e)
		{
			// Bind runs afterwards so the grid and the stored total match the changed cart.
			CartObj.Char();
			//重新绑定
			Bind();
		}
	}
}

/*
 * Checkout page that lists the delivery and payment options and the cart's products for the
 * current language. It fills the consignee fields from the logged-in member's record. When a
 * delivery option is picked it adds that option's charge to the cart total. On a valid submit it
 * writes one order row and one goods row per cart entry, then empties the cart. The cart total
 * kept by CartObj is shared state. DeliverySubmitButton_Click adjusts it, Bind displays it and
 * SubmitButton_Click stores it with the order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PelsaVio.Control;
using PelsaVio.Data;
using PelsaVio.Web;


public partial class Order : Page
{
    /// <summary>
    /// Currency prefix for every amount shown. It is replaced in Page_Load by the configured
    /// MoneyUnit when that read succeeds.
    /// </summary>
    protected string _moneyUnit = "￥";

    protected override void InitializeCulture()
    {
        UICulture = Website.GetUICulture();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        System.Web.UI.ClientScriptManager cs = Page.ClientScript;
        // Builds the client-side postback call for the hidden delivery button. Escaping single
        // quotes lets the script be placed inside a single-quoted JavaScript string.
        this._strCMD = cs.GetPostBackClientHyperlink(this.DeliverySubmitButton, "");
        this._strCMD = this._strCMD.Replace("'", "\\'");
        
        MaintainScrollPositionOnPostBack = true;
       
        try
        {
            _moneyUnit = Website.GetMenuConfigHtmlValue("MoneyUnit");
        }
        catch
        {
        }

        // Bind is skipped only when the hidden field holds exactly "1". Otherwise the lists and
        // totals are rebound on every request.
        if (DeliverySubmitHiddenField.Value != "1")
        {
            Bind();
        }
    }

    protected void Bind()
    {
        DbFactory DbFactory = new DbFactory();
        IDb db = DbFactory.DriverDb();

        db.Open();

        DataTable DtDelivery = db.DataTable("DeliveryId,DeliveryName,DeliveryMoney,DeliveryContent", "Delivery", string.Format("SiteLanguage={0}  AND IsDel=0", Website.GetLanguage()), "DeliveryId DESC");

        DeliveryRepeater.DataSource = DtDelivery;
        DeliveryRepeater.DataBind();


        DataTable DtPayment = db.DataTable("PaymentId,PaymentName,PaymentContent", "Payment", string.Format("SiteLanguage={0} AND IsDel=0", Website.GetLanguage()), "PaymentId DESC");

        PaymentRepeater.DataSource = DtPayment;
        PaymentRepeater.DataBind();

        // Cart ids are reduced to plain integers before going into the IN clause.
        string IdList = ToIntegerIdList(CartObj.IdList());

        DataTable DtGoodsList = db.DataTable("ProductId,ProductName,ProductNumber,Price,FileName", "ProductList", string.Format("ProductId IN({0})", IdList), "AddTime DESC");
 
        GoodsList.DataSource = DtGoodsList;
        GoodsList.DataBind();

        // The shown delivery charge starts at zero until an option is chosen.
        DeliveryMoney.Text = _moneyUnit + "0.00" ;
        Gross.Text = _moneyUnit + CartObj.GetGross();

        

        if (PelsaVio.Web.MemberLogin.Validate())
        {
            // Prefills the consignee fields from the member row, so the member row must exist and
            // those four columns must hold strings.
            DataRow Dr = db.TopRow("*", "member", string.Format("memberId={0}", (string)Session["memberId"]), "");

           
            ConsigneeName.Text = (string)Dr["FullName"];

            ConsigneeEmail.Text = (string)Dr["Email"];
           

            ConsigneeTel.Text = (string)Dr["Tel"];

            ConsigneeAddress.Text = (string)Dr["Address"];
              

        }
        else
        {
            PlealseLogin.Text = GetGlobalResourceObject("WebResourcesGlobal", "PlealseLoginText").ToString();
            NoLoginPanel.Visible = true;
            LoginPanel.Visible = false;
        }


        db.Close();
    }



    /// <summary>
    /// Turns a comma-separated id list into integers only. "'3', 7,x" becomes "3,7", because quotes
    /// and spaces are trimmed and the part that does not parse is dropped. Null gives an empty
    /// string.
    /// </summary>
    private static string ToIntegerIdList(string idList)
    {
        List<string> ids = new List<string>();
        if (idList != null)
        {
            foreach (string part in idList.Split(','))
            {
                int id;
                if (int.TryParse(part.Trim().Trim('\''), out id))
                {
                    ids.Add(id.ToString());
                }
            }
        }
        return string.Join(",", ids.ToArray());
    }

    protected void DeliverySubmitButton_Click(object sender, EventArgs e)
    {
        string WhatDelivery = Request.Form ["Delivery"];

        DeliverySubmitHiddenField.Value = WhatDelivery;
        
        // The posted Delivery value is expected to be "DeliveryId|...". Only the first part is
        // used, and it goes into a parameterised lookup.
        string [] DeliveryParts = WhatDelivery.Split ('|');

        DbFactory DbFactory = new DbFactory();
        IDb db = DbFactory.DriverDb();
        db.Open();
        DataRow DrDelivery = db.TopRow("DeliveryMoney", "Delivery", "SiteLanguage=@p0 AND IsDel=0 AND DeliveryId=@p1", "", Website.GetLanguage(), DeliveryParts[0]);
        db.Close();
        float CurDeliveryMoney = Convert.ToSingle(DrDelivery["DeliveryMoney"]);        

        DeliveryMoney.Text = _moneyUnit + CurDeliveryMoney;
        float FloatOldDeliveryMoney = 0;
        // ViewState holds the charge added by the previous choice. On the first choice it is null
        // and Convert.ToSingle yields 0.
        FloatOldDeliveryMoney = Convert.ToSingle(ViewState["OldDeliveryMoney"]);

        // Swaps the old charge for the new one so that repeated choices don't pile up. With total
        // 100, old charge 10 and new 15, the total becomes 105.
        float CurGross = Convert.ToSingle(CartObj.GetGross()) + CurDeliveryMoney - FloatOldDeliveryMoney;
        CartObj.SetGross(CurGross);

       

        OldDeliveryMoney.Value = CurDeliveryMoney.ToString();
        // Stored in both the hidden field and ViewState so the next change can subtract it.
        ViewState["OldDeliveryMoney"] = CurDeliveryMoney;

        Gross.Text = _moneyUnit + CurGross.ToString("0.00");
    }

    protected void DeliveryRepeaterCustom_ServerValidate(Object source, ServerValidateEventArgs args)
    {
        string WhatDelivery = Request.Form["Delivery"];

        // Null, empty or whitespace-only selections fail validation, which keeps
        // SubmitButton_Click from running.
        if (WhatDelivery == null   || WhatDelivery.Trim() == "")
        {
            args.IsValid = false;
        }
        else
        {
            args.IsValid = true;
        }

       
        return;
    }

    protected void PaymentRepeaterCustom_ServerValidate(Object source, ServerValidateEventArgs args)
    {
        string WhatPayment = Request.Form["Payment"];

        if (WhatPayment == null || WhatPayment.Trim() == "")
        {
            args.IsValid = false;
        }
        else
        {
            args.IsValid = true;
        }


        return;
    }



    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        if (IsValid)
        {
            DateTime CurTime = DateTime.Now;
            // The order number is the two-digit year, month, day, 12-hour clock hour, minute,
            // second and hundredths, followed by the value of Function.RandNum(4).
            string OrderNum = CurTime.ToString("yyMMddhhmmssff") + Function.RandNum(4);

            string MemberId = (string)Session["MemberId"];

            // The validators guarantee both form values are present, since this runs only when
            // IsValid is true.
            string[] DeliveryParts = Request.Form["Delivery"].Trim().Split('|');
            string DeliveryId = DeliveryParts[0];

            string PaymentId = Request.Form["Payment"].Trim();

         
             DbFactory f = new DbFactory();
            IDb db = f.DriverDb();
            db.Open();
            try
            {

                // Each row lists the column name, the value, the SQL type name and the size, in
                // the layout db.Insert takes; a size of "0" is given for the non-text types.
                string[,] OrderItem = new string[14, 4]{ 
                { "OrderNum", OrderNum,"NVarChar","50" }, 
                { "MemberId", MemberId, "int", "0"  },
                { "ConsigneeName", ConsigneeName.Text, "NVarChar", "50"  },  
                { "ConsigneeEmail", ConsigneeEmail.Text, "NVarChar", "50" },
                { "ConsigneeTel", ConsigneeTel.Text, "NVarChar", "50"  },
                { "ConsigneeAddress", ConsigneeAddress.Text, "NVarChar", "50"  },
                { "ConsigneePost", ConsigneePost.Text, "NVarChar", "50"   }, 
                { "ConsigneeRemark", ConsigneeRemark.Text, "NText", "0"   }, 
                { "TotalPrices", CartObj.GetGross(), "NVarChar", "50"  }, 
                { "DeliveryId", DeliveryId, "int", "0" }, 
                { "PaymentId", PaymentId, "int", "0"   },
                { "AddTime", DateTime.Now.ToString(), "DateTime", "0"  },
                { "AddIP", Function.GetIP(), "NVarChar", "0"},
                { "SiteLanguage", Website.GetLanguage(), "int", "0"}
                };

          

                db.Insert("orderTable", OrderItem);

                // The session cart for the current language maps each ProductId to a quantity, and
                // each entry becomes one goods row tied to the order number.
                Hashtable myHashtable = Session["GoodsList" + Website.GetLanguage()]  as Hashtable;

                foreach (DictionaryEntry de in myHashtable)
                {
                    string[,] goodItem = new string[3, 4]{ 
                { "OrderNum", OrderNum,"NVarChar","50" }, 
                { "ProductId", de.Key.ToString(), "int", "0"  },
                { "Num", de.Value.ToString(), "int", "0"  }
           
                };

                    db.Insert("goods", goodItem);
                }

                // Runs only after every insert succeeds, so a failed insert leaves the cart and
                // total in place.
                CartObj.Char();
                CartObj.GrossChar();

            }
            finally
            {
                db.Close();
            }

            // Shows the confirmation panel and hides both login variants.
            OrderSendPanel.Visible = true;
            NoLoginPanel.Visible = false;
            LoginPanel.Visible = false;
        }

    }
}

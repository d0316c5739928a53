using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PelsaVio.Data;
using PelsaVio.Web;

namespace PelsaVio.Control
{
    /// <summary>
    /// The site menu of the front language: the shown menu rows (Show=1) in OrderId order as &lt;ul&gt;&lt;li&gt;&lt;a&gt;
    /// links with the row's Target; each kind to its list page (Function.ClassUrl), kind 901 to its Href.
    /// </summary>
    public class TopMenu : WebControl
    {
        public TopMenu() : base(HtmlTextWriterTag.Div)
        {
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            IDb db = new DbFactory().DriverDb();
            db.Open();
            DataTable menus = db.DataTable("MenuName,FileName,Attributer,Href,Target", "menu", "Show=1 AND SiteLanguage=" + Website.GetLanguage(), "OrderId ASC,MenuId ASC");
            db.Close();
            writer.Write("<ul>");
            foreach (DataRow row in menus.Rows)
            {
                string kind = row["Attributer"].ToString();
                string url = kind == "901" ? row["Href"].ToString() : Function.ClassUrl(row["FileName"].ToString(), kind);
                string target = row["Target"].ToString();
                writer.Write("<li><a href=\"{0}\"{1}>{2}</a></li>", HttpUtility.HtmlAttributeEncode(url),
                    target == "" ? "" : " target=\"" + HttpUtility.HtmlAttributeEncode(target) + "\"", HttpUtility.HtmlEncode(row["MenuName"].ToString()));
            }
            writer.Write("</ul>");
        }
    }
}

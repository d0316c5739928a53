using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PelsaVio.Data;
using PelsaVio.Web;

namespace PelsaVio.Control
{
    /// <summary>
    /// The friend links of the front language, newest first, as a &lt;ul&gt; of links to each Url: a text link (Type
    /// not set) shows its Title, a logo link its LogoPath image with the Title as alt text.
    /// </summary>
    public class FriendLinkModule : WebControl
    {
        public FriendLinkModule() : base(HtmlTextWriterTag.Div)
        {
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            IDb db = new DbFactory().DriverDb();
            db.Open();
            DataTable links = db.DataTable("Title,Type,Url,LogoPath", "FriendLink", "SiteLanguage=@p0", "FriendLinkId DESC", Website.GetLanguage());
            db.Close();
            writer.Write("<ul>");
            foreach (DataRow row in links.Rows)
            {
                string title = row["Title"].ToString();
                string shown = row["Type"] is bool && (bool)row["Type"]
                    ? string.Format("<img src=\"{0}\" alt=\"{1}\" />", HttpUtility.HtmlAttributeEncode(ResolveUrl(row["LogoPath"].ToString())), HttpUtility.HtmlAttributeEncode(title))
                    : HttpUtility.HtmlEncode(title);
                writer.Write("<li><a href=\"{0}\">{1}</a></li>", HttpUtility.HtmlAttributeEncode(row["Url"].ToString()), shown);
            }
            writer.Write("</ul>");
        }
    }
}

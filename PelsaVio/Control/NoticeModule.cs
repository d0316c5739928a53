/*
 * Renders the list by opening a connection inside RenderContents, reading every matching row into
 * a table and closing the connection before any markup is written.
 */
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PelsaVio.Data;
using PelsaVio.Web;

namespace PelsaVio.Control
{
    /// <summary>
    /// The newest notices of the front language (Count of them, 10 when unset) as a &lt;ul&gt; of links to
    /// NoticeDatail.aspx?Id={NoticeId}&amp;Language={L}.
    /// </summary>
    public class NoticeModule : WebControl
    {
        int count = 10;

        public NoticeModule() : base(HtmlTextWriterTag.Div)
        {
        }

        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string language = Website.GetLanguage();
            IDb db = new DbFactory().DriverDb();
            db.Open();
            // SqliteDb.Select turns the TOP prefix into a LIMIT, so Count 0 gives an empty list;
            // notices with the same AddTime are ordered by the higher NoticeId.
            DataTable notices = db.DataTable("TOP " + count + " NoticeId,Title", "Notice", "SiteLanguage=@p0", "AddTime DESC,NoticeId DESC", language);
            db.Close();
            writer.Write("<ul>");
            foreach (DataRow row in notices.Rows)
                writer.Write("<li><a href=\"NoticeDatail.aspx?Id={0}&amp;Language={1}\">{2}</a></li>", row["NoticeId"], language, HttpUtility.HtmlEncode(row["Title"].ToString()));
            writer.Write("</ul>");
        }
    }
}

using System.Data;
using System.Web.UI;
using PelsaVio.Data;
using PelsaVio.Web;

namespace PelsaVio.Control
{
    /// <summary>
    /// Writes the content (CustomTagContent, as entered in the back office) of the front language's custom tag named
    /// TagName; nothing when there is none. A template package writes it as &lt;%CustomTag TagName="hotline"%&gt;.
    /// </summary>
    public class CustomTag : System.Web.UI.Control
    {
        public string TagName { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(TagName)) return;
            IDb db = new DbFactory().DriverDb();
            db.Open();
            DataRow tag = db.TopRow("CustomTagContent", "CustomTag", "CustomTagName=@p0 AND SiteLanguage=@p1", "CustomTagId DESC", TagName, Website.GetLanguage());
            db.Close();
            if (tag != null) writer.Write((string)tag["CustomTagContent"]);
        }
    }
}

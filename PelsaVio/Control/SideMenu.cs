/*
 * The markup is built once, in DataBind, and saved as a string in view state, so rendering only
 * writes it back. DataBind picks the text field, id field and URL code from MenuAttributer, then
 * AppendLevel walks the table from the rows whose ParentId is "0". DataSource must be set before
 * DataBind is called.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PelsaVio.Web;

namespace PelsaVio.Control
{
    /// <summary>
    /// The side menu of a section: the class (or single page) tree of DataSource as nested &lt;ul&gt;&lt;li&gt;&lt;a&gt;
    /// links, in the URL form of Function.PopulateSiteMapPath. MenuAttributer (any case): page, article, pic, product.
    /// The markup is kept in view state, so a postback that does not bind again still shows it.
    /// </summary>
    public class SideMenu : WebControl
    {
        public SideMenu() : base(HtmlTextWriterTag.Div)
        {
        }

        public string MenuAttributer
        {
            get { return (string)ViewState["MenuAttributer"] ?? ""; }
            set { ViewState["MenuAttributer"] = value; }
        }

        /// <summary>
        /// Not kept in view state, so it has to be set again before any later DataBind.
        /// </summary>
        public object DataSource { get; set; }

        string Html
        {
            // Empty until the first DataBind, so the control then renders an empty div.
            get { return (string)ViewState["Html"] ?? ""; }
            set { ViewState["Html"] = value; }
        }

        public override void DataBind()
        {
            base.DataBind();
            DataTable table = DataSource as DataTable;
            string textField, idField, code;
            switch (MenuAttributer.ToLowerInvariant())
            {
                case "page": textField = "Title"; idField = "SinglePageId"; code = "0"; break;
                case "article": textField = "ClassName"; idField = "ArticleClassId"; code = "1"; break;
                case "pic": textField = "ClassName"; idField = "PicClassId"; code = "2"; break;
                case "product": textField = "ClassName"; idField = "ProductClassId"; code = "3"; break;
                // For an unknown kind the table is dropped, so Html becomes "" and the menu is
                // empty.
                default: table = null; textField = idField = code = null; break;
            }
            StringBuilder html = new StringBuilder();
            if (table != null) AppendLevel(html, table, textField, idField, code, "0");
            Html = html.ToString();
        }

        /// <summary>
        /// Each call scans every row for children of parentId, and ids are compared as text.
        /// </summary>
        void AppendLevel(StringBuilder html, DataTable table, string textField, string idField, string code, string parentId)
        {
            bool open = false;
            foreach (DataRow row in table.Rows)
            {
                if (row["ParentId"].ToString() != parentId) continue;
                // The list is opened only at the first child, so a leaf row such as id 7 with no
                // children gets a bare li, not an empty ul.
                if (!open) { html.Append("<ul>"); open = true; }
                html.AppendFormat("<li><a href=\"{0}\">{1}</a>", HttpUtility.HtmlAttributeEncode(Function.ClassUrl(row["FileName"].ToString(), code)), HttpUtility.HtmlEncode(row[textField].ToString()));
                AppendLevel(html, table, textField, idField, code, row[idField].ToString());
                html.Append("</li>");
            }
            if (open) html.Append("</ul>");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write(Html);
        }
    }
}

// Stand-in for Wuqi.Webdiyer.AspNetPager, the third-party paging control (AspNetPager.dll) the list pages use.
// Real paging over RecordCount/PageSize/CurrentPageIndex with numeric page links. UrlPaging="true": links carry
// page=n (or UrlRewritePattern when EnableUrlRewriting) and every non-postback request raises PageChanging then
// PageChanged in OnLoad (page 1 when the query string has no page). Otherwise links post back and raise the two events.
// Only the members the pages use.
using System;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    public class PageChangingEventArgs : CancelEventArgs
    {
        public PageChangingEventArgs(int newPageIndex) { NewPageIndex = newPageIndex; }

        public int NewPageIndex { get; private set; }
    }

    public delegate void PageChangingEventHandler(object src, PageChangingEventArgs e);

    public class AspNetPager : WebControl, IPostBackEventHandler
    {
        public event PageChangingEventHandler PageChanging;
        public event EventHandler PageChanged;

        public int RecordCount { get { return Get("RecordCount", 0); } set { ViewState["RecordCount"] = value; } }
        public int PageSize { get { return Get("PageSize", 10); } set { ViewState["PageSize"] = value; } }
        public int CurrentPageIndex { get { return Get("CurrentPageIndex", 1); } set { ViewState["CurrentPageIndex"] = value; } }

        public int PageCount
        {
            get { int size = PageSize > 0 ? PageSize : 10; return (RecordCount + size - 1) / size; }
        }

        public bool UrlPaging { get; set; }
        public bool EnableUrlRewriting { get; set; }
        public string UrlRewritePattern { get; set; }
        private string urlPageIndexName = "page";
        public string UrlPageIndexName { get { return urlPageIndexName; } set { urlPageIndexName = value; } }
        public string PageIndexOutOfRangeErrorMessage { get; set; }
        public string InvalidPageIndexErrorMessage { get; set; }
        public string SubmitButtonText { get; set; }

        private int Get(string key, int defaultValue)
        {
            object o = ViewState[key];
            return o == null ? defaultValue : (int)o;
        }

        // Runs after the page's own Page_Load, so the page has set PageSize and its placeholder RecordCount.
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (UrlPaging && !Page.IsPostBack && Visible) // a hidden pager shows no page to change
            {
                int index;
                if (!int.TryParse(Page.Request.QueryString[UrlPageIndexName], out index) || index < 1)
                {
                    index = 1;
                }
                ChangePage(index);
            }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            int index;
            if (int.TryParse(eventArgument, out index) && index >= 1)
            {
                ChangePage(index);
            }
        }

        private void ChangePage(int index)
        {
            PageChangingEventArgs args = new PageChangingEventArgs(index);
            if (PageChanging != null)
            {
                PageChanging(this, args);
            }
            if (args.Cancel)
            {
                return;
            }
            CurrentPageIndex = index;
            if (PageChanged != null)
            {
                PageChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (!UrlPaging)
            {
                // Makes the page write __doPostBack and its __EVENTTARGET/__EVENTARGUMENT fields.
                Page.ClientScript.GetPostBackEventReference(this, "");
            }
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void Render(HtmlTextWriter writer)
        {
            if (PageCount > 1)
            {
                base.Render(writer);
            }
        }

        // Up to ten numbers around the current page, with the first and last page when they fall outside.
        protected override void RenderContents(HtmlTextWriter writer)
        {
            int count = PageCount;
            int last = Math.Min(count, Math.Max(CurrentPageIndex - 4, 1) + 9);
            int first = Math.Max(1, last - 9);
            if (first > 1)
            {
                RenderLink(writer, 1);
                writer.Write("... ");
            }
            for (int i = first; i <= last; i++)
            {
                RenderLink(writer, i);
            }
            if (last < count)
            {
                writer.Write("... ");
                RenderLink(writer, count);
            }
        }

        private void RenderLink(HtmlTextWriter writer, int index)
        {
            if (index == CurrentPageIndex)
            {
                writer.Write("<span class=\"current\">{0}</span> ", index);
            }
            else
            {
                writer.Write("<a href=\"{0}\">{1}</a> ", HttpUtility.HtmlAttributeEncode(PageUrl(index)), index);
            }
        }

        private string PageUrl(int index)
        {
            if (!UrlPaging)
            {
                return Page.ClientScript.GetPostBackClientHyperlink(this, index.ToString());
            }
            HttpRequest request = Page.Request;
            if (EnableUrlRewriting)
            {
                // %Name% takes the query-string value of Name, {0} the page number.
                return Regex.Replace(UrlRewritePattern, "%(\\w+)%", m => HttpUtility.UrlEncode(request.QueryString[m.Groups[1].Value] ?? ""))
                    .Replace("{0}", index.ToString());
            }
            // The current URL as requested, its page parameter replaced.
            string raw = request.RawUrl;
            int q = raw.IndexOf('?');
            StringBuilder url = new StringBuilder(q < 0 ? raw : raw.Substring(0, q)).Append('?');
            if (q >= 0)
            {
                foreach (string pair in raw.Substring(q + 1).Split('&'))
                {
                    if (pair.Length > 0 && !pair.Split('=')[0].Equals(UrlPageIndexName, StringComparison.OrdinalIgnoreCase))
                    {
                        url.Append(pair).Append('&');
                    }
                }
            }
            return url.Append(UrlPageIndexName).Append('=').Append(index).ToString();
        }
    }
}

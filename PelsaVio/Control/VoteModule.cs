/*
 * Loads the poll row in OnPreRender into the vote field and puts what the browser script needs
 * into data- attributes of the outer div. Render writes nothing when no row was found; otherwise
 * RenderContents builds the markup from the same row. The script finds everything through the
 * control's ClientID: the inputs named {ClientID}_item, the count spans {ClientID}_c{i} and the
 * message span {ClientID}_msg, so the markup and the script must change together.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PelsaVio.Data;
using PelsaVio.Web;

namespace PelsaVio.Control
{
    /// <summary>
    /// The poll box: the front language's newest poll (or VoteId's), its title and options, check boxes for a multiple
    /// choice poll (Type) else radio buttons. The vote button's script posts {voteId, valueList} ("1|0|1", a flag per
    /// option) to WS_Vote.asmx/Submit, the results button asks WS_Vote.asmx/VoteValueList; the counts then follow the
    /// options. A locked poll shows its counts and no vote button; no poll, nothing. Texts: resources VoteModule_*.
    /// </summary>
    public class VoteModule : WebControl
    {
        /// <summary>
        /// VoteModuleCall posts JSON to data-service/method and passes the reply's d array, or an
        /// empty one, to its callback. VoteModuleVote sends one 0/1 flag per option in page order
        /// and shows data-msg0 when none is checked. When the first returned count ends with '+',
        /// it strips the '+' and shows data-msg2 instead of data-msg1.
        /// </summary>
        const string Script = @"function VoteModuleCall(box, method, data, done) {
    var x = new XMLHttpRequest();
    x.open('POST', box.getAttribute('data-service') + '/' + method, true);
    x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
    x.onreadystatechange = function () { if (x.readyState == 4 && x.status == 200) done(JSON.parse(x.responseText).d || []); };
    x.send(JSON.stringify(data));
}
function VoteModuleCounts(id, counts) {
    for (var i = 0; i < counts.length; i++) {
        var c = document.getElementById(id + '_c' + i);
        if (c) c.textContent = ' ' + counts[i] + ' ' + document.getElementById(id).getAttribute('data-unit');
    }
}
function VoteModuleShow(id) {
    var box = document.getElementById(id);
    VoteModuleCall(box, 'VoteValueList', { voteId: box.getAttribute('data-vote') }, function (d) { VoteModuleCounts(id, d); });
}
function VoteModuleVote(id) {
    var box = document.getElementById(id), items = document.getElementsByName(id + '_item'), msg = document.getElementById(id + '_msg'), flags = [], chosen = false;
    for (var i = 0; i < items.length; i++) { flags.push(items[i].checked ? '1' : '0'); chosen = chosen || items[i].checked; }
    if (!chosen) { msg.textContent = box.getAttribute('data-msg0'); return; }
    VoteModuleCall(box, 'Submit', { voteId: box.getAttribute('data-vote'), valueList: flags.join('|') }, function (d) {
        var again = d.length > 0 && /\+$/.test(d[0]);
        if (again) d[0] = d[0].slice(0, -1);
        VoteModuleCounts(id, d);
        msg.textContent = box.getAttribute(again ? 'data-msg2' : 'data-msg1');
    });
}
";
        /// <summary>
        /// Set in OnPreRender; Render and RenderContents read it, so they depend on OnPreRender
        /// having run first.
        /// </summary>
        DataRow vote;

        public VoteModule() : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>The poll to show; 0 (unset) for the language's newest.</summary>
        public int VoteId { get; set; }

        static string Text(string key)
        {
            return Convert.ToString(HttpContext.GetGlobalResourceObject("WebResourcesGlobal", key));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            IDb db = new DbFactory().DriverDb();
            db.Open();
            // With VoteId set, the row must also belong to the front language or nothing is shown;
            // unset, the highest VoteId of the language is taken.
            vote = VoteId > 0
                ? db.TopRow("VoteId,Title,Type,Locked,LabelStr,ValueStr", "Vote", "VoteId=@p0 AND SiteLanguage=@p1", "", VoteId, Website.GetLanguage())
                : db.TopRow("VoteId,Title,Type,Locked,LabelStr,ValueStr", "Vote", "SiteLanguage=@p0", "VoteId DESC", Website.GetLanguage());
            db.Close();
            if (vote == null) return;
            // TopRow returns every cell as text, so this cast and those in RenderContents hold
            // whatever the column type.
            Attributes["data-vote"] = (string)vote["VoteId"];
            Attributes["data-service"] = ResolveUrl("~/WS_Vote.asmx");
            Attributes["data-unit"] = Text("VoteModule_VoteUnit");
            for (int i = 0; i < 3; i++) Attributes["data-msg" + i] = Text("VoteModule_VoteMsg" + i);
            Page.ClientScript.RegisterClientScriptBlock(typeof(VoteModule), "VoteModule", Script, true);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (vote != null) base.Render(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // TopRow writes booleans as "True"/"False", which is why the flags are compared as
            // strings.
            bool locked = (string)vote["Locked"] == "True";
            string type = (string)vote["Type"] == "True" ? "checkbox" : "radio";
            // Labels and counts are paired by position: with LabelStr "A|B|C" and ValueStr "4|7",
            // C gets an empty count span because the test i < counts.Length fails at i = 2.
            string[] labels = ((string)vote["LabelStr"]).Split('|'), counts = ((string)vote["ValueStr"]).Split('|');
            string unit = Attributes["data-unit"];
            StringBuilder html = new StringBuilder();
            html.AppendFormat("<div class=\"voteTitle\">{0}</div><ul>", HttpUtility.HtmlEncode((string)vote["Title"]));
            for (int i = 0; i < labels.Length; i++)
            {
                html.Append("<li>");
                if (!locked)
                    html.AppendFormat("<input type=\"{0}\" name=\"{1}_item\" id=\"{1}_{2}\" value=\"{2}\" />", type, ClientID, i);
                // Counts are printed only for a locked poll; an open poll leaves the spans empty
                // for the script to fill.
                html.AppendFormat("<label for=\"{0}_{1}\">{2}</label><span id=\"{0}_c{1}\">{3}</span></li>", ClientID, i, HttpUtility.HtmlEncode(labels[i]),
                    locked && i < counts.Length ? HttpUtility.HtmlEncode(" " + counts[i] + " " + unit) : "");
            }
            html.Append("</ul>");
            if (!locked)
                html.AppendFormat("<input type=\"button\" value=\"{0}\" onclick=\"VoteModuleVote('{1}');\" /> ", HttpUtility.HtmlAttributeEncode(Text("VoteModule_VoteButton")), ClientID);
            // The results button and the message span are written whether or not the poll is
            // locked.
            html.AppendFormat("<input type=\"button\" value=\"{0}\" onclick=\"VoteModuleShow('{1}');\" /> <span id=\"{1}_msg\"></span>", HttpUtility.HtmlAttributeEncode(Text("VoteModule_ShowButton")), ClientID);
            writer.Write(html.ToString());
        }
    }
}

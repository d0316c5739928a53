using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using PelsaVio.Data;

namespace PelsaVio.Web
{
    /// <summary>
    /// Back-office context: the language being edited (Session["SiteLanguage"]) and the menu being administered
    /// (query string MenuId, remembered in Session["MenuId"]).
    /// </summary>
    public static class ManageSiteInfo
    {
        static HttpSessionState Session
        {
            get { return HttpContext.Current == null ? null : HttpContext.Current.Session; }
        }

        /// <summary>The back-office language id (default "0").</summary>
        public static string SiteLanguage()
        {
            string language = Session == null ? null : Session["SiteLanguage"] as string;
            return Website.IsLanguage(language) ? language : Website.Languages[0, 0];
        }

        /// <summary>A new list of the languages: key = id, value = display name.</summary>
        public static SortedList SiteLanguageList()
        {
            SortedList list = new SortedList();
            for (int i = 0; i < Website.Languages.GetLength(0); i++)
                list.Add(Website.Languages[i, 0], Website.Languages[i, 2]);
            return list;
        }

        /// <summary>Remembers the back-office language in the session; unknown ids are ignored.</summary>
        public static void SetSiteLanguage(string id)
        {
            if (Website.IsLanguage(id) && Session != null)
                Session["SiteLanguage"] = id;
        }

        /// <summary>The MenuId query string (numeric), remembered in the session; else the remembered one; else null.</summary>
        public static string GetMenuId()
        {
            HttpContext context = HttpContext.Current;
            if (context == null) return null;
            string menuId = context.Request.QueryString["MenuId"];
            if (menuId != null && Regex.IsMatch(menuId, "^[0-9]{1,9}$"))
            {
                if (Session != null) Session["MenuId"] = menuId;
                return menuId;
            }
            return Session == null ? null : Session["MenuId"] as string;
        }

        /// <summary>menu.MenuName of the current menu; null when none.</summary>
        public static string GetMenuName()
        {
            return MenuField("MenuName");
        }

        /// <summary>menu.FileName of the current menu; null when none.</summary>
        public static string GetFileName()
        {
            return MenuField("FileName");
        }

        static string MenuField(string field)
        {
            string menuId = GetMenuId();
            if (menuId == null) return null;
            IDb db = new DbFactory().DriverDb();
            db.Open();
            DataRow row = db.TopRow(field, "menu", string.Format("MenuId={0}", menuId), "");
            db.Close();
            return row == null ? null : (string)row[0];
        }
    }
}

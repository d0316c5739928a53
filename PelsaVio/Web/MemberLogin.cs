using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Caching;
using System.Web.Hosting;
using System.Web.SessionState;
using PelsaVio.Data;

namespace PelsaVio.Web
{
    /// <summary>
    /// Front-end member sign-in and rights. Session keys: MemberId (and memberId) as a string, MemberName, MemberRoleId.
    /// The guest role lists are cached in Cache["GuestRoleList"] (a Hashtable language id -> RoleList).
    /// </summary>
    public static class MemberLogin
    {
        static readonly string[] Keys = { "MemberId", "memberId", "MemberName", "MemberRoleId" };

        static HttpSessionState Session
        {
            get { return HttpContext.Current.Session; }
        }

        /// <summary>Checks member name and password (stored as Function.MD5); on success fills the session.</summary>
        public static bool Login(string memberName, string password)
        {
            if (string.IsNullOrEmpty(memberName) || password == null) return false;
            IDb db = new DbFactory().DriverDb();
            db.Open();
            DataRow member = db.TopRow("MemberId,MemberName,RoleId", "member",
                string.Format("MemberName='{0}' AND Password='{1}'", memberName.Replace("'", "''"), Function.MD5(password)), "");
            db.Close();
            if (member == null) return false;
            Session["MemberId"] = (string)member["MemberId"];
            Session["memberId"] = (string)member["MemberId"];
            Session["MemberName"] = (string)member["MemberName"];
            Session["MemberRoleId"] = (string)member["RoleId"];
            return true;
        }

        /// <summary>Clears the member's session keys (no redirect).</summary>
        public static void Out()
        {
            foreach (string key in Keys) Session.Remove(key);
        }

        /// <summary>A member is signed in.</summary>
        public static bool Validate()
        {
            return Session != null && Session["MemberId"] is string;
        }

        /// <summary>The signed-in member's name; null when none.</summary>
        public static string GetMemberName()
        {
            return Session["MemberName"] as string;
        }

        /// <summary>
        /// True when access must be blocked: the menu is encrypted ("True"/"1") and key is not a token of the visitor's
        /// role list (the member's group, or the guest group of RegisterAgreement.xml when nobody is signed in).
        /// </summary>
        public static bool RoleValidate(string encrypt, string key)
        {
            if (encrypt != "1" && !"true".Equals(encrypt, StringComparison.OrdinalIgnoreCase)) return false;
            string roleList = Validate() ? ReadRoleList(Session["MemberRoleId"] as string) : GuestRoleList();
            return !Function.HasRole(roleList, key);
        }

        static string GuestRoleList()
        {
            Cache cache = HttpRuntime.Cache;
            Hashtable lists = cache["GuestRoleList"] as Hashtable;
            if (lists == null)
            {
                lists = Hashtable.Synchronized(new Hashtable());
                // also dropped when the guest group is changed in RegisterAgreement.xml
                cache.Insert("GuestRoleList", lists, new CacheDependency(HostingEnvironment.MapPath("~/App_Data/RegisterAgreement.xml")));
            }
            string language = Website.GetLanguage();
            string roleList = lists[language] as string;
            if (roleList == null)
            {
                roleList = ReadRoleList(Website.MemberAgreementValue(language, "GuestRoleId"));
                lists[language] = roleList;
            }
            return roleList;
        }

        static string ReadRoleList(string roleId)
        {
            int id;
            if (!int.TryParse(roleId, out id)) return "";
            IDb db = new DbFactory().DriverDb();
            db.Open();
            DataRow role = db.TopRow("RoleList", "memberRole", string.Format("RoleId={0}", id), "");
            db.Close();
            return role == null ? "" : (string)role[0];
        }
    }
}

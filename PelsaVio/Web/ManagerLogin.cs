using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.SessionState;
using PelsaVio.Data;

namespace PelsaVio.Web
{
    /// <summary>
    /// Back-office sign-in and rights. Session keys: ManagerName (and managerName), penName, RoleList, IsAdmin ("1"/"0"),
    /// password (the stored hash), managerLogin (true), loginUrl (where Login.aspx goes after signing in).
    /// </summary>
    public static class ManagerLogin
    {
        const string LoginPage = "~/manage/Login.aspx";

        static readonly string[] Keys = { "ManagerName", "managerName", "penName", "RoleList", "IsAdmin", "password", "managerLogin", "loginUrl" };

        static HttpSessionState Session
        {
            get { return HttpContext.Current.Session; }
        }

        /// <summary>
        /// Checks name and password (stored as Function.MD5) in manager; on success fills the session, moves the
        /// login time/IP into the Last* columns, counts the login and writes a log row.
        /// </summary>
        public static bool Login(string name, string password)
        {
            if (string.IsNullOrEmpty(name) || password == null) return false;
            string hash = Function.MD5(password);
            IDb db = new DbFactory().DriverDb();
            db.Open();
            DataRow manager = db.TopRow("ManagerId,ManagerName,Password,PenName,RoleId,LoginUrl,LoginTime,LoginIP,LoginCount", "manager",
                string.Format("ManagerName='{0}' AND Password='{1}'", name.Replace("'", "''"), hash), "");
            if (manager == null)
            {
                db.Close();
                return false;
            }

            // the group lists of every role id in ",1,3,"
            StringBuilder roleList = new StringBuilder();
            string isAdmin = "0";
            foreach (string id in ((string)manager["RoleId"]).Split(','))
            {
                int roleId;
                if (!int.TryParse(id, out roleId)) continue;
                DataRow role = db.TopRow("RoleList,IsAdmin", "managerRole", string.Format("RoleId={0}", roleId), "");
                if (role == null) continue;
                string list = (string)role["RoleList"];
                roleList.Append(list);
                if (list != "" && !list.EndsWith(",")) roleList.Append(",");
                if ((string)role["IsAdmin"] == "1") isAdmin = "1";
            }

            HttpContext context = HttpContext.Current;
            string now = DateTime.Now.ToString();
            string ip = Function.GetIP();
            int count;
            int.TryParse((string)manager["LoginCount"], out count);
            string[,] stats = {
                { "LastLoginTime", (string)manager["LoginTime"], "DateTime", "0" },
                { "LastLoginIP", (string)manager["LoginIP"], "NVarChar", "32" },
                { "LoginTime", now, "DateTime", "0" },
                { "LoginIP", ip, "NVarChar", "32" },
                { "LoginCount", (count + 1).ToString(), "int", "0" }
            };
            db.Update("manager", stats, string.Format("ManagerId={0}", (string)manager["ManagerId"]));
            string[,] log = {
                { "ManagerName", (string)manager["ManagerName"], "NVarChar", "50" },
                { "Url", context.Request.RawUrl, "NVarChar", "0" },
                { "Info", "登录成功", "NVarChar", "0" },
                { "AddTime", now, "DateTime", "0" },
                { "AddIp", ip, "NVarChar", "32" }
            };
            db.Insert("log", log);
            db.Close();

            string loginUrl = Session["loginUrl"] as string;
            if (string.IsNullOrEmpty(loginUrl)) loginUrl = (string)manager["LoginUrl"];
            if (string.IsNullOrEmpty(loginUrl)) loginUrl = "Default.aspx";

            Session["ManagerName"] = (string)manager["ManagerName"];
            Session["managerName"] = (string)manager["ManagerName"];
            Session["penName"] = (string)manager["PenName"];
            Session["RoleList"] = roleList.ToString();
            Session["IsAdmin"] = isAdmin;
            Session["password"] = (string)manager["Password"];
            Session["managerLogin"] = true;
            Session["loginUrl"] = loginUrl;
            return true;
        }

        /// <summary>Clears the manager's session keys and sends the browser to the sign-in page (ends the response).</summary>
        public static void Out()
        {
            foreach (string key in Keys) Session.Remove(key);
            HttpContext.Current.Response.Redirect(VirtualPathUtility.ToAbsolute(LoginPage), true);
        }

        /// <summary>
        /// True when a manager is signed in. Otherwise remembers the requested URL in Session["loginUrl"] and sends the
        /// browser to the sign-in page (ends the response).
        /// </summary>
        public static bool Validate()
        {
            if (Session["managerLogin"] is bool && (bool)Session["managerLogin"]) return true;
            HttpContext context = HttpContext.Current;
            Session["loginUrl"] = context.Request.RawUrl;
            context.Response.Redirect(VirtualPathUtility.ToAbsolute(LoginPage), true);
            return false;
        }

        /// <summary>Signed in and (IsAdmin is "1" or key is a whole token of RoleList).</summary>
        public static bool ValidateRole(string key)
        {
            HttpSessionState session = Session;
            if (!(session["managerLogin"] is bool && (bool)session["managerLogin"])) return false;
            if (Convert.ToString(session["IsAdmin"]) == "1") return true;
            return Function.HasRole(session["RoleList"] as string, key);
        }
    }
}

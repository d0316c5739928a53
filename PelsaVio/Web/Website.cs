using System;
using System.Configuration;
using System.Web;
using System.Web.Hosting;
using System.Data;
using PelsaVio.Data.Xml;

namespace PelsaVio.Web
{
    /// <summary>
    /// Front-end site settings: the language of the request, its culture, URL settings and the values kept in
    /// ~/App_Data/Website.xml, MenuConfig.xml and RegisterAgreement.xml.
    /// </summary>
    public static class Website
    {
        /// <summary>The site languages: id, culture, display name. The first is the default.</summary>
        internal static readonly string[,] Languages = {
            { "0", "zh-CN", "简体中文" },
            { "1", "en-US", "English" }
        };

        internal static bool IsLanguage(string id)
        {
            for (int i = 0; i < Languages.GetLength(0); i++)
                if (Languages[i, 0] == id) return true;
            return false;
        }

        /// <summary>The front-end language id: query string Language when it is a known id, else the default.</summary>
        public static string GetLanguage()
        {
            HttpContext context = HttpContext.Current;
            string language = context == null ? null : context.Request.QueryString["Language"];
            return IsLanguage(language) ? language : Languages[0, 0];
        }

        /// <summary>The culture name of the front-end language, e.g. zh-CN.</summary>
        public static string GetUICulture()
        {
            string language = GetLanguage();
            for (int i = 0; i < Languages.GetLength(0); i++)
                if (Languages[i, 0] == language) return Languages[i, 1];
            return Languages[0, 1];
        }

        /// <summary>appSettings URLRewriter (false when missing).</summary>
        public static bool IsURLRewriter()
        {
            bool on;
            return bool.TryParse(ConfigurationManager.AppSettings["URLRewriter"], out on) && on;
        }

        /// <summary>appSettings HTMLExtension without the dot (html when missing).</summary>
        public static string HTMLExtension()
        {
            string ext = ConfigurationManager.AppSettings["HTMLExtension"];
            return string.IsNullOrEmpty(ext) ? "html" : ext.TrimStart('.');
        }

        /// <summary>A child of Info[Language=lang] in ~/App_Data/Website.xml; "" when missing.</summary>
        public static string GetHtmlValue(string key)
        {
            return ReadValue("~/App_Data/Website.xml", string.Format("descendant::Info[Language={0}]", GetLanguage()), key);
        }

        /// <summary>A child of MenuConfig[Language='lang'] in ~/App_Data/MenuConfig.xml; "" when missing.</summary>
        public static string GetMenuConfigHtmlValue(string key)
        {
            return ReadValue("~/App_Data/MenuConfig.xml", string.Format("descendant::MenuConfig[Language='{0}']", GetLanguage()), key);
        }

        /// <summary>
        /// A child of MemberAgreement[Language='lang'] in ~/App_Data/RegisterAgreement.xml; "" when missing.
        /// The language is the front one when the request names one, else the back-office language (admin pages call it too).
        /// </summary>
        public static string GetMemberAgreementHtmlValue(string key)
        {
            HttpContext context = HttpContext.Current;
            string language = context != null && context.Request.QueryString["Language"] != null ? GetLanguage() : ManageSiteInfo.SiteLanguage();
            return MemberAgreementValue(language, key);
        }

        internal static string MemberAgreementValue(string language, string key)
        {
            return ReadValue("~/App_Data/RegisterAgreement.xml", string.Format("descendant::MemberAgreement[Language='{0}']", language), key);
        }

        static string ReadValue(string virtualPath, string xpath, string key)
        {
            try
            {
                DataRow row = new XmlProvider(HostingEnvironment.MapPath(virtualPath)).ReadNode(xpath);
                return row != null && row.Table.Columns.Contains(key) ? (string)row[key] : "";
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;

namespace PelsaVio.Web
{
    /// <summary>Helpers: hashing, client address, random digits, class trees (lists, rights trees, breadcrumbs).</summary>
    public static class Function
    {
        static readonly Random Rand = new Random();

        /// <summary>Upper-case hex MD5 of the UTF-8 text.</summary>
        public static string MD5(string s)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(s ?? ""));
                StringBuilder hex = new StringBuilder(32);
                foreach (byte b in hash) hex.Append(b.ToString("X2"));
                return hex.ToString();
            }
        }

        /// <summary>The client's address.</summary>
        public static string GetIP()
        {
            return HttpContext.Current.Request.UserHostAddress ?? "";
        }

        /// <summary>length random digits.</summary>
        public static string RandNum(int length)
        {
            StringBuilder digits = new StringBuilder(length);
            lock (Rand)
                for (int i = 0; i < length; i++) digits.Append(Rand.Next(10));
            return digits.ToString();
        }

        /// <summary>"id,child,grandchild,…" of id and everything under it (cells compared as text).</summary>
        public static string ChildIdList(DataTable table, string idField, string parentField, string id, bool includeSelf)
        {
            List<string> ids = new List<string>();
            ids.Add(id);
            for (int i = 0; i < ids.Count; i++)
                foreach (DataRow row in table.Rows)
                {
                    string child = row[idField].ToString();
                    if (row[parentField].ToString() == ids[i] && !ids.Contains(child)) ids.Add(child);
                }
            if (!includeSelf) ids.RemoveAt(0);
            return string.Join(",", ids.ToArray());
        }

        /// <summary>
        /// Copies source into target in tree order from the rows under rootParentId, setting textField+"Text" to the
        /// text indented by depth: "　…┠text" (the ┠ sits at index depth; none at depth 0).
        /// </summary>
        public static void PopulateTable(DataTable source, DataTable target, string textField, string idField, string parentField, int rootParentId, int depth)
        {
            string parent = rootParentId.ToString();
            foreach (DataRow row in source.Rows)
            {
                if (row[parentField].ToString() != parent) continue;
                target.ImportRow(row);
                target.Rows[target.Rows.Count - 1][textField + "Text"] = new string('　', depth) + (depth > 0 ? "┠" : "") + row[textField];
                PopulateTable(source, target, textField, idField, parentField, Convert.ToInt32(row[idField]), depth + 1);
            }
        }

        /// <summary>
        /// Member rights tree. Node value "{attributer}_{id}"; kinds 1–4 carry checkboxes checkbox1/checkbox2 with the
        /// tokens "{attributer}_{id}_a" (list) and "_b" (detail / post). Single pages (kind 0) have the node only.
        /// </summary>
        public static void PopulateTreeNode(DataTable table, TreeNode parent, string textField, string valueField, string parentField, int rootParentId, string fileNameField, string attributer, string roleList)
        {
            string[] labels = attributer == "0" ? new string[0]
                : attributer == "4" ? new string[] { "查看留言", "发表留言" }
                : new string[] { "浏览列表", "查看内容" };
            foreach (DataRow row in Children(table, parentField, rootParentId))
            {
                string id = row[valueField].ToString();
                TreeNode node = RightsNode(row[textField].ToString(), attributer + "_" + id, roleList);
                node.Text += ActionBoxes(attributer, id, labels, roleList);
                parent.ChildNodes.Add(node);
                PopulateTreeNode(table, node, textField, valueField, parentField, Convert.ToInt32(row[valueField]), fileNameField, attributer, roleList);
            }
        }

        /// <summary>
        /// Back-office content rights tree. Node value "{attributer}_{id}" (id = MenuId for kinds 4/5). Checkbox n
        /// (checkbox1…checkbox6) holds "{attributer}_{id}_{a…f}"; on the top nodes of a product menu (kind 3) checkbox7
        /// holds "m{MenuId}_g" (orders, payment, delivery) and checkbox8 "m{MenuId}_h" (product attributes).
        /// </summary>
        public static void PopulateManagerTreeNode(DataTable table, TreeNode parent, string textField, string valueField, string parentField, int rootParentId, string fileNameField, string attributer, string roleList)
        {
            string[] labels;
            switch (attributer)
            {
                case "0": labels = new string[] { "编辑", "删除", "添加子页" }; break;
                case "4": labels = new string[] { "删除", "回复编辑", "审核", "配置" }; break;
                case "5": labels = new string[] { "模板配置", "编辑职位", "删除职位", "添加职位", "编辑简历", "删除简历" }; break;
                default: labels = new string[] { "编辑", "删除", "添加", "编辑分类", "删除分类", "添加子分类" }; break;
            }
            foreach (DataRow row in Children(table, parentField, rootParentId))
            {
                string id = row[valueField].ToString();
                TreeNode node = RightsNode(row[textField].ToString(), attributer + "_" + id, roleList);
                node.Text += ActionBoxes(attributer, id, labels, roleList);
                if (attributer == "3" && rootParentId == 0)
                {
                    string menuId = row["MenuId"].ToString();
                    node.Text += CheckBox(7, string.Format("m{0}_g", menuId), "订单/支付/配送", roleList)
                        + CheckBox(8, string.Format("m{0}_h", menuId), "产品属性", roleList);
                }
                parent.ChildNodes.Add(node);
                PopulateManagerTreeNode(table, node, textField, valueField, parentField, Convert.ToInt32(row[valueField]), fileNameField, attributer, roleList);
            }
        }

        /// <summary>
        /// Breadcrumb links from the top class down to currentId, each written "&gt;&lt;a href=…&gt;text&lt;/a&gt;".
        /// moduleCode: 0 Page, 1 Article, 2 Pic, 3 Product.
        /// </summary>
        public static string PopulateSiteMapPath(DataTable table, string textField, string idField, string parentField, string currentId, string fileNameField, string moduleCode)
        {
            List<DataRow> chain = new List<DataRow>();
            string id = currentId;
            while (true)
            {
                DataRow found = null;
                foreach (DataRow row in table.Rows)
                    if (row[idField].ToString() == id) { found = row; break; }
                if (found == null || chain.Contains(found)) break;
                chain.Insert(0, found);
                id = found[parentField].ToString();
            }
            StringBuilder html = new StringBuilder();
            foreach (DataRow row in chain)
                html.AppendFormat("&gt;<a href=\"{0}\" >{1}</a>", HttpUtility.HtmlAttributeEncode(ClassUrl(row[fileNameField].ToString(), moduleCode)), HttpUtility.HtmlEncode(row[textField].ToString()));
            return html.ToString();
        }

        /// <summary>
        /// The front URL of a class/page/menu: rewritten "{F}-{code}_{L}.{ext}" or "{page}.aspx?FileName={F}&amp;Language={L}",
        /// the file names as search.aspx.cs writes them (the server's file names are case-sensitive).
        /// </summary>
        internal static string ClassUrl(string fileName, string moduleCode)
        {
            if (Website.IsURLRewriter())
                return string.Format("{0}-{1}_{2}.{3}", fileName, moduleCode, Website.GetLanguage(), Website.HTMLExtension());
            string page;
            switch (moduleCode)
            {
                case "1": page = "Article.aspx"; break;
                case "2": page = "pic.aspx"; break;
                case "3": page = "product.aspx"; break;
                case "4": page = "Message.aspx"; break;
                case "5": page = "Job.aspx"; break;
                default: page = "page.aspx"; break;
            }
            return string.Format("{0}?FileName={1}&Language={2}", page, HttpUtility.UrlEncode(fileName), Website.GetLanguage());
        }

        /// <summary>key (one trailing comma dropped) is a whole comma-separated token of list.</summary>
        internal static bool HasRole(string list, string key)
        {
            if (string.IsNullOrEmpty(list) || string.IsNullOrEmpty(key)) return false;
            if (key.EndsWith(",")) key = key.Substring(0, key.Length - 1);
            return ("," + list).Contains("," + key + ",");
        }

        static List<DataRow> Children(DataTable table, string parentField, int parentId)
        {
            List<DataRow> rows = new List<DataRow>();
            string parent = parentId.ToString();
            foreach (DataRow row in table.Rows)
                if (row[parentField].ToString() == parent) rows.Add(row);
            return rows;
        }

        static TreeNode RightsNode(string text, string value, string roleList)
        {
            TreeNode node = new TreeNode(HttpUtility.HtmlEncode(text), value);
            node.SelectAction = TreeNodeSelectAction.None;
            node.ShowCheckBox = true;
            node.Checked = HasRole(roleList, value);
            node.Expand();
            return node;
        }

        /// <summary>checkbox1… holding "{attributer}_{id}_{a…}", one a label.</summary>
        static string ActionBoxes(string attributer, string id, string[] labels, string roleList)
        {
            StringBuilder html = new StringBuilder();
            for (int i = 0; i < labels.Length; i++)
                html.Append(CheckBox(i + 1, string.Format("{0}_{1}_{2}", attributer, id, (char)('a' + i)), labels[i], roleList));
            return html.ToString();
        }

        static string CheckBox(int number, string value, string label, string roleList)
        {
            return string.Format(" <input type=\"checkbox\" name=\"checkbox{0}\" value=\"{1}\"{2} />{3}", number, value,
                HasRole(roleList, value) ? " checked=\"checked\"" : "", label);
        }
    }
}

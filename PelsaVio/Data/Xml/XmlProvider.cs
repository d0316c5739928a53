/*
 * Reads and edits a small XML settings file through XPath queries. Every public method loads a
 * fresh XmlDocument through Load, so there is no cache and each call sees the file as it is on
 * disk. The two writers, CreateNode and ChangeNode, hold FileLock across load, change and Save, so
 * writes within the process do not interleave.
 */
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace PelsaVio.Data.Xml
{
    /// <summary>
    /// Settings kept in an XML file under App_Data (root element Doc). A missing file reads as an empty Doc.
    /// </summary>
    public class XmlProvider
    {
        /// <summary>
        /// Static, so one lock is shared by all instances whatever their FilePath; Monitor locks
        /// are reentrant, so Load can take it again inside a writer's lock.
        /// </summary>
        static readonly object FileLock = new object();

        /// <summary>
        /// FilePath must be set before the first call, since every load and save reads it.
        /// </summary>
        public XmlProvider() { }

        public XmlProvider(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; set; }

        /// <summary>First match: one string column per child element (InnerText); null when nothing matches.</summary>
        public DataRow ReadNode(string xpath)
        {
            XmlNode node = Load().SelectSingleNode(xpath);
            if (node == null) return null;
            DataTable dt = new DataTable();
            ArrayList values = new ArrayList();
            foreach (XmlNode child in node.ChildNodes)
            {
                // With duplicate element names the first one wins and later ones are skipped,
                // which keeps columns and values aligned: <a>1</a><a>2</a><b>3</b> gives columns
                // a,b and values 1,3.
                if (!(child is XmlElement) || dt.Columns.Contains(child.Name)) continue;
                dt.Columns.Add(child.Name, typeof(string));
                values.Add(child.InnerText);
            }
            // Rows.Add(object[]) adds the row to dt and returns it, so the caller can reach the
            // table through row.Table.
            return dt.Rows.Add(values.ToArray());
        }

        /// <summary>Children of the first match: key = their valueField, value = their textField (element or attribute).</summary>
        public SortedList ReadNode(string xpath, string valueField, string textField)
        {
            SortedList list = new SortedList();
            XmlNode node = Load().SelectSingleNode(xpath);
            if (node == null) return list;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (!(child is XmlElement)) continue;
                string key = Field((XmlElement)child, valueField);
                // Children without the key field are skipped; a repeated key keeps the last
                // child's text, and a missing text field becomes "".
                if (key != null) list[key] = Field((XmlElement)child, textField) ?? "";
            }
            return list;
        }

        public bool ValidateNode(string xpath)
        {
            return Load().SelectSingleNode(xpath) != null;
        }

        /// <summary>Appends &lt;nodeName&gt; with one child element per {name, value} under parentName, then saves.</summary>
        public void CreateNode(string parentName, string nodeName, string[,] children)
        {
            lock (FileLock)
            {
                XmlDocument doc = Load();
                // The parent is the root when its name matches, else the first descendant of that
                // name, else the root again.
                XmlNode parent = doc.DocumentElement.Name == parentName ? doc.DocumentElement
                    : doc.SelectSingleNode("descendant::" + parentName) ?? doc.DocumentElement;
                XmlElement node = doc.CreateElement(nodeName);
                for (int i = 0; i < children.GetLength(0); i++)
                    node.AppendChild(doc.CreateElement(children[i, 0])).InnerText = children[i, 1] ?? "";
                parent.AppendChild(node);
                Save(doc);
            }
        }

        /// <summary>Sets each named child of the first match (adding missing ones), then saves.</summary>
        public void ChangeNode(string xpath, string[,] children)
        {
            lock (FileLock)
            {
                XmlDocument doc = Load();
                XmlNode node = doc.SelectSingleNode(xpath);
                // No match means no change and no save.
                if (node == null) return;
                for (int i = 0; i < children.GetLength(0); i++)
                {
                    // The indexer finds only the first child element of that name, so repeated
                    // names update just that one.
                    XmlNode child = node[children[i, 0]] ?? node.AppendChild(doc.CreateElement(children[i, 0]));
                    child.InnerText = children[i, 1] ?? "";
                }
                Save(doc);
            }
        }

        /// <summary>Children of the first match: one row each, one string column per attribute name; null when nothing matches.</summary>
        public DataTable ReadAttributes(string xpath)
        {
            XmlNode node = Load().SelectSingleNode(xpath);
            if (node == null) return null;
            DataTable dt = new DataTable();
            // The first pass gathers the union of attribute names so that children with different
            // attributes share one table; in the second pass, attributes a child lacks stay
            // DBNull.
            foreach (XmlNode child in node.ChildNodes)
                if (child is XmlElement)
                    foreach (XmlAttribute a in child.Attributes)
                        if (!dt.Columns.Contains(a.Name)) dt.Columns.Add(a.Name, typeof(string));
            foreach (XmlNode child in node.ChildNodes)
            {
                if (!(child is XmlElement)) continue;
                DataRow row = dt.NewRow();
                foreach (XmlAttribute a in child.Attributes) row[a.Name] = a.Value;
                dt.Rows.Add(row);
            }
            return dt;
        }

        static string Field(XmlElement e, string name)
        {
            // An element child of that name is preferred over an attribute; null when neither
            // exists.
            XmlElement child = e[name];
            if (child != null) return child.InnerText;
            return e.HasAttribute(name) ? e.GetAttribute(name) : null;
        }

        XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            lock (FileLock)
            {
                if (File.Exists(FilePath)) doc.Load(FilePath);
                else doc.LoadXml("<Doc/>");
            }
            return doc;
        }

        void Save(XmlDocument doc)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // No BOM is written. XmlWriter.Create overwrites any existing file at FilePath.
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            using (XmlWriter w = XmlWriter.Create(FilePath, settings)) doc.Save(w);
        }
    }
}

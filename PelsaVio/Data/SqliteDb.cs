using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using Mono.Data.Sqlite;

namespace PelsaVio.Data
{
    /// <summary>
    /// SQLite driver (Mono.Data.Sqlite). The file is appSettings "DatabaseFile"; when it does not exist it is
    /// created and the script beside it (same name, .sql) is run in one transaction.
    /// </summary>
    public class SqliteDb : IDb
    {
        /// <summary>
        /// Serializes file creation within the process so two first requests cannot both build the
        /// database.
        /// </summary>
        static readonly object CreateLock = new object();
        /// <summary>
        /// Key "{full file path}|{lower-case table}" to a map of column name to declared type,
        /// shared by all instances; entries are never removed.
        /// </summary>
        static readonly Dictionary<string, Dictionary<string, string>> ColumnTypes = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Matches a leading "TOP n " in a field list, where n may be negative.
        /// </summary>
        static readonly Regex TopRegex = new Regex(@"^\s*TOP\s+(-?\d+)\s+", RegexOptions.IgnoreCase);
        /// <summary>
        /// A single-quoted SQL literal with '' as an escaped quote inside; group 1 is its content.
        /// </summary>
        static readonly Regex LiteralRegex = new Regex("'((?:[^']|'')*)'");

        string path;
        SqliteConnection conn;

        public void Open()
        {
            // A second Open keeps the existing connection.
            if (conn != null) return;
            // path is also part of the column-type cache key, so different files never share
            // entries.
            path = DbPath();
            if (!File.Exists(path)) Create(path);
            conn = new SqliteConnection("Data Source=" + path);
            conn.Open();
            // SQLite waits up to 10,000 ms for a lock held by another connection before reporting
            // busy.
            Execute("PRAGMA busy_timeout=10000", null);
        }

        public void Close()
        {
            // Closing a closed instance does nothing; a later command reopens through Command.
            if (conn == null) return;
            conn.Dispose();
            conn = null;
        }

        // args: the values of the where clause's parameters @p0, @p1, …
        public DataRow TopRow(string fields, string table, string where, string orderBy, params object[] args)
        {
            List<object[]> rows;
            string[] names, declared;
            Type[] guessed;
            // The limit "1" overrides any TOP in fields, so only the first row in orderBy order is
            // read.
            Read(Select(fields, table, where, orderBy, "1"), args, out names, out declared, out guessed, out rows);
            if (rows.Count == 0) return null;
            System.Data.DataTable dt = new System.Data.DataTable();
            object[] values = new object[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // Every column is typed string and every value goes through Text, so callers cast
                // cells to string and compare booleans with "True".
                dt.Columns.Add(names[i], typeof(string));
                values[i] = Text(rows[0][i]);
            }
            return dt.Rows.Add(values);
        }

        public System.Data.DataTable DataTable(string fields, string table, string where, string orderBy, params object[] args)
        {
            return Table(Select(fields, table, where, orderBy, null), args);
        }

        public System.Data.DataTable DataTablePageSplit(string fields, string table, string where, string orderBy, string pageIndex, string pageSize, string keyField)
        {
            int index, size;
            if (!int.TryParse(pageIndex, out index) || index < 1) index = 1;
            if (!int.TryParse(pageSize, out size) || size < 1) return DataTable(fields, table, where, orderBy);
            // Example: pageIndex "3", pageSize "20" gives LIMIT 20 OFFSET 40; the long
            // multiplication keeps the offset from overflowing int.
            return Table(Select(fields, table, where, orderBy, size + " OFFSET " + ((long)(index - 1) * size)), null);
        }

        public int Scalar(string expression, string table, string where)
        {
            using (SqliteCommand cmd = Command(Select(expression, table, where, "", null), null))
            {
                object v = cmd.ExecuteScalar();
                // No row or SQL NULL (such as MAX over no rows) gives 0; Convert.ToInt32 throws
                // for values outside int's range.
                return v == null || v is DBNull ? 0 : Convert.ToInt32(v, CultureInfo.InvariantCulture);
            }
        }

        public void Insert(string table, string[,] columns)
        {
            // Each row of columns is [name, value text, fallback type name]. Example:
            // {{"Title","Hi","nvarchar"},{"Hits","3","int"}} gives INSERT INTO t (Title,Hits)
            // VALUES (@p0,@p1).
            List<object> values = Values(table, columns);
            StringBuilder names = new StringBuilder(), parms = new StringBuilder();
            for (int i = 0; i < values.Count; i++)
            {
                names.Append(i == 0 ? "" : ",").Append(columns[i, 0]);
                parms.Append(i == 0 ? "@p" : ",@p").Append(i);
            }
            Execute("INSERT INTO " + table + " (" + names + ") VALUES (" + parms + ")", values);
        }

        public void Update(string table, string[,] columns, string where)
        {
            List<object> values = Values(table, columns);
            StringBuilder set = new StringBuilder();
            for (int i = 0; i < values.Count; i++)
                set.Append(i == 0 ? "" : ",").Append(columns[i, 0]).Append("=@p").Append(i);
            Execute("UPDATE " + table + " SET " + set + Where(where), values);
        }

        public void Delete(string table, string where)
        {
            // A blank where deletes every row of the table.
            Execute("DELETE FROM " + table + Where(where), null);
        }

        // ---- SQL assembly ----

        static string Select(string fields, string table, string where, string orderBy, string limit)
        {
            // The TOP prefix is removed from fields and becomes the limit only when the caller
            // gave none. Example: "TOP 10 NoticeId,Title" with limit null gives SELECT
            // NoticeId,Title FROM Notice WHERE … ORDER BY … LIMIT 10.
            Match top = TopRegex.Match(fields);
            if (top.Success)
            {
                fields = fields.Substring(top.Length);
                if (limit == null) limit = top.Groups[1].Value;
            }
            string sql = "SELECT " + fields + " FROM " + table + Where(where);
            if (!string.IsNullOrWhiteSpace(orderBy)) sql += " ORDER BY " + orderBy;
            return limit == null ? sql : sql + " LIMIT " + limit;
        }

        static string Where(string where)
        {
            // Only quoted literals pass through DateLiteral; the rest of the clause, @p parameters
            // included, is kept as written.
            if (string.IsNullOrWhiteSpace(where)) return "";
            return " WHERE " + LiteralRegex.Replace(where, DateLiteral);
        }

        // A quoted literal written as a date in the current culture ('2026/12/7 11:00:00') becomes the stored form.
        static string DateLiteral(Match m)
        {
            string s = m.Groups[1].Value;
            DateTime d;
            double n;
            // Only literals containing a '/' or '-' and also a ':' are date candidates; anything
            // else stays unchanged.
            if ((s.IndexOf('/') < 0 && s.IndexOf('-') < 0) || s.IndexOf(':') < 0) return m.Value;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out n)) return m.Value;
            if (!DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)) return m.Value;
            // A literal parsed in the current culture is rewritten in the same invariant form
            // Param stores for dates, so it compares with stored text.
            return "'" + d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
        }

        // ---- execution ----

        SqliteCommand Command(string sql, List<object> values)
        {
            // Every statement is built here, so a command on a closed instance reopens the
            // connection and may create the file.
            if (conn == null) Open();
            SqliteCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            if (values != null)
                for (int i = 0; i < values.Count; i++) cmd.Parameters.Add(new SqliteParameter("@p" + i, values[i]));
            return cmd;
        }

        void Execute(string sql, List<object> values)
        {
            using (SqliteCommand cmd = Command(sql, values)) cmd.ExecuteNonQuery();
        }

        void Read(string sql, object[] values, out string[] names, out string[] declared, out Type[] guessed, out List<object[]> rows)
        {
            rows = new List<object[]>();
            using (SqliteCommand cmd = Command(sql, values == null ? null : new List<object>(values)))
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                int n = r.FieldCount;
                names = new string[n];
                declared = new string[n];
                guessed = new Type[n];
                for (int i = 0; i < n; i++)
                {
                    names[i] = r.GetName(i);
                    // Expression columns may report no declared type; it is stored as "" so TypeOf
                    // returns null and Table types them from their values.
                    declared[i] = r.GetDataTypeName(i) ?? "";
                    guessed[i] = r.GetFieldType(i);
                }
                while (r.Read())
                {
                    object[] row = new object[n];
                    for (int i = 0; i < n; i++) row[i] = Raw(r, i);
                    rows.Add(row);
                }
            }
        }

        // Mono converts by the declared type (BIT -> Boolean, DATETIME -> DateTime); text it cannot convert is read as text.
        static object Raw(SqliteDataReader r, int i)
        {
            // GetValue converts by declared type and throws on text that does not fit; the string
            // fallback keeps such a cell, and one unreadable either way becomes DBNull.
            try { return r.GetValue(i); }
            catch (Exception)
            {
                try { return r.GetString(i); }
                catch (Exception) { return DBNull.Value; }
            }
        }

        System.Data.DataTable Table(string sql, object[] values)
        {
            List<object[]> rows;
            string[] names, declared;
            Type[] guessed;
            Read(sql, values, out names, out declared, out guessed, out rows);
            System.Data.DataTable dt = new System.Data.DataTable();
            Type[] types = new Type[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                types[i] = TypeOf(declared[i]);
                if (types[i] == null)
                {
                    // expressions (count(x), 0 as ParentId): the type of the first value, integers as Int32
                    Type t = guessed[i];
                    foreach (object[] row in rows)
                        if (!(row[i] is DBNull)) { t = row[i].GetType(); break; }
                    // Example: count(*) reads as long, so its column becomes Int32. An all-NULL
                    // column keeps the reader's field type, and any type not listed becomes
                    // string.
                    types[i] = t == typeof(long) || t == typeof(int) ? typeof(int) : t == typeof(double) ? typeof(double)
                        : t == typeof(decimal) ? typeof(decimal) : t == typeof(bool) ? typeof(bool) : t == typeof(DateTime) ? typeof(DateTime) : typeof(string);
                }
                dt.Columns.Add(names[i], types[i]);
            }
            foreach (object[] row in rows)
            {
                // Each cell is converted to its column's chosen type before the row is added; a
                // cell that cannot convert becomes DBNull.
                for (int i = 0; i < row.Length; i++) row[i] = Cell(row[i], types[i]);
                dt.Rows.Add(row);
            }
            // Marks the loaded rows Unchanged instead of Added.
            dt.AcceptChanges();
            return dt;
        }

        // declared/passed type name -> .NET type (case-insensitive); null when none
        static Type TypeOf(string name)
        {
            string t = (name ?? "").ToUpperInvariant();
            if (t == "") return null;
            // Order matters: INT is tested first, so BIGINT and TINYINT map to Int32, and DATETIME
            // reaches the DATE test; TEXT or NVARCHAR match nothing and map to string.
            if (t.Contains("INT")) return typeof(int);
            if (t.Contains("BIT") || t.Contains("BOOL")) return typeof(bool);
            if (t.Contains("DATE") || t.Contains("TIME")) return typeof(DateTime);
            if (t.Contains("MONEY") || t.Contains("DEC") || t.Contains("NUM")) return typeof(decimal);
            if (t.Contains("REAL") || t.Contains("FLOA") || t.Contains("DOUB")) return typeof(double);
            return typeof(string);
        }

        static object Cell(object v, Type t)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            if (v.GetType() == t) return v;
            try
            {
                string s = v as string;
                if (s != null && t == typeof(DateTime)) return ParseDate(s) ?? (object)DBNull.Value;
                // Text "1" or "true" in any case is true; any other text is false.
                if (s != null && t == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
                // Other mismatches, such as long into Int32, go through ChangeType; overflow or
                // bad text lands in the catch as DBNull.
                return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            }
            catch (Exception) { return DBNull.Value; }
        }

        // TopRow cells: NULL "", bit "True"/"False", dates in the current culture, integers as invariant digits
        static string Text(object v)
        {
            if (v == null || v is DBNull) return "";
            if (v is bool) return (bool)v ? "True" : "False";
            if (v is DateTime) return ((DateTime)v).ToString();
            if (v is long || v is int) return Convert.ToString(v, CultureInfo.InvariantCulture);
            return v.ToString();
        }

        static DateTime? ParseDate(string s)
        {
            DateTime d;
            // The current culture is tried first, then the invariant one, so stored yyyy-MM-dd
            // text also parses; null when neither does.
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)) return d;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return null;
        }

        // ---- Insert/Update values, converted by the column's declared type ----

        List<object> Values(string table, string[,] columns)
        {
            Dictionary<string, string> declared = Declared(table);
            List<object> values = new List<object>();
            for (int i = 0; i < columns.GetLength(0); i++)
            {
                string type;
                // The database's declared type wins; the caller's [i,2] is used only when the
                // column is unknown or declared without a type. Brackets and spaces are trimmed
                // from the name for the lookup.
                if (!declared.TryGetValue(columns[i, 0].Trim('[', ']', ' '), out type) || type == "") type = columns[i, 2];
                values.Add(Param(columns[i, 1], TypeOf(type)));
            }
            return values;
        }

        static object Param(string v, Type t)
        {
            if (t == typeof(bool))
                return v != null && (v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase)) ? 1L : 0L;
            if (v == null) return DBNull.Value;
            if (t == typeof(int))
            {
                long n;
                if (v.Trim() == "") return DBNull.Value;
                if (v.Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
                if (v.Equals("false", StringComparison.OrdinalIgnoreCase)) return 0L;
                // Text that is not an integer is bound unchanged, leaving the conversion to
                // SQLite's column affinity.
                return long.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? (object)n : v;
            }
            if (t == typeof(DateTime))
            {
                if (v.Trim() == "") return DBNull.Value;
                DateTime? d = ParseDate(v);
                // Dates are stored as invariant "yyyy-MM-dd HH:mm:ss" text; unparsable text is
                // bound as given.
                return d.HasValue ? d.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : v;
            }
            if (t == typeof(decimal) || t == typeof(double))
            {
                decimal m;
                if (v.Trim() == "") return DBNull.Value;
                // The current culture is tried before the invariant one, so a number typed with
                // the site culture's separators is read that way first.
                if (decimal.TryParse(v, NumberStyles.Number, CultureInfo.CurrentCulture, out m)
                    || decimal.TryParse(v, NumberStyles.Number, CultureInfo.InvariantCulture, out m)) return m;
                return v;
            }
            return v;
        }

        Dictionary<string, string> Declared(string table)
        {
            // Trimming and lower-casing the table name lets [Vote], Vote and vote share one entry.
            string key = path + "|" + table.Trim('[', ']', ' ').ToLowerInvariant();
            lock (ColumnTypes)
            {
                Dictionary<string, string> types;
                if (ColumnTypes.TryGetValue(key, out types)) return types;
            }
            Dictionary<string, string> found = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (SqliteCommand cmd = Command("PRAGMA table_info(" + table + ")", null))
            using (SqliteDataReader r = cmd.ExecuteReader())
                while (r.Read()) found[Convert.ToString(r["name"])] = Convert.ToString(r["type"]);
            lock (ColumnTypes) ColumnTypes[key] = found;
            return found;
        }

        // ---- database file ----

        static string DbPath()
        {
            string file = ConfigurationManager.AppSettings["DatabaseFile"];
            // A "~" path is mapped under the web root when hosted, otherwise under the application
            // base directory.
            if (file.StartsWith("~"))
                file = HostingEnvironment.IsHosted ? HostingEnvironment.MapPath(file)
                    : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file.TrimStart('~', '/'));
            return Path.GetFullPath(file);
        }

        static void Create(string file)
        {
            lock (CreateLock)
            {
                // Checked again inside the lock because another thread may have created the file
                // while this one waited.
                if (File.Exists(file)) return;
                // The script sits beside the file with the extension changed to .sql; without a
                // script the new database is left empty.
                string script = Path.ChangeExtension(file, ".sql");
                try
                {
                    using (SqliteConnection c = new SqliteConnection("Data Source=" + file))
                    {
                        c.Open();
                        if (File.Exists(script))
                            using (SqliteTransaction tr = c.BeginTransaction())
                            using (SqliteCommand cmd = c.CreateCommand())
                            {
                                cmd.Transaction = tr;
                                cmd.CommandText = File.ReadAllText(script, Encoding.UTF8);
                                cmd.ExecuteNonQuery();
                                // The commit is reached only when the script ran without throwing.
                                tr.Commit();
                            }
                    }
                }
                catch (Exception)
                {
                    // Any failure deletes the new file and rethrows, so the next Open finds no
                    // file and tries the creation again.
                    File.Delete(file);
                    throw;
                }
            }
        }
    }
}

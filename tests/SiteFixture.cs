/*
 * Sets up one running copy of the site for a test collection and removes it at the end. The
 * constructor finds the project root and copies web/ to a new temp folder, dropping the copy's .db
 * files. It then picks a free loopback port, starts run.sh on that folder and port, and polls
 * Error.aspx until it answers 200. Sql reads and writes the copy's SQLite database directly, and
 * creates it from the matching .sql script if it does not exist yet. SiteCollection ties the
 * fixture to the "site" collection, so xUnit builds it once, shares it among the test classes
 * there and does not run those classes in parallel.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

namespace Site.Tests
{
    /// <summary>A copy of web/ served by run.sh on a free port, shared by every test.</summary>
    public class SiteFixture : IDisposable
    {
        public readonly string Root;
        public readonly string SiteDir;
        public readonly string BaseUrl;
        readonly Process server;

        public SiteFixture()
        {
            Root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(Root, "Site.csproj"))) Root = Path.GetDirectoryName(Root.TrimEnd('/'));
            SiteDir = Path.Combine(Path.GetTempPath(), "site-" + Guid.NewGuid().ToString("N"));
            CopyDir(Path.Combine(Root, "web"), SiteDir);
            // With the copied databases deleted, the copy starts without data and the database is
            // built from the script on first use.
            foreach (var f in Directory.GetFiles(Path.Combine(SiteDir, "App_Data"), "*.db")) File.Delete(f);
            // Port 0 lets the OS choose a free port; the listener is stopped at once so run.sh can
            // bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            BaseUrl = "http://127.0.0.1:" + port;
            server = Process.Start(new ProcessStartInfo("bash", string.Format("\"{0}\" \"{1}\" {2}", Path.Combine(Root, "run.sh"), SiteDir, port))
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Both output streams are read and their lines dropped, so the server cannot stall on
            // a full pipe.
            server.OutputDataReceived += (s, e) => { }; server.ErrorDataReceived += (s, e) => { };
            server.BeginOutputReadLine(); server.BeginErrorReadLine();
            // Tries up to 240 times, 500 ms apart, and gives each request up to 60 s; a
            // WebException just means wait and try again.
            for (int i = 0; i < 240; i++)
            {
                try
                {
                    var req = (HttpWebRequest)WebRequest.Create(BaseUrl + "/manage/Error.aspx");
                    req.Timeout = 60000;
                    using (var resp = (HttpWebResponse)req.GetResponse()) if (resp.StatusCode == HttpStatusCode.OK) return;
                }
                catch (WebException) { }
                Thread.Sleep(500);
            }
            throw new Exception("the site did not start");
        }

        static void CopyDir(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (var d in Directory.GetDirectories(from)) CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
        }

        public string DbFile { get { return Path.Combine(SiteDir, "App_Data", "PelsaVio.db"); } }

        /// <summary>Runs SQL on the test copy's database (for rows a test needs or checks).</summary>
        public object Sql(string sql, params object[] args)
        {
            // Checked before opening, because opening the connection can itself create the file.
            bool fresh = !File.Exists(DbFile);
            using (var c = new SqliteConnection("Data Source=" + DbFile))
            {
                c.Open();
                if (fresh) // the site has not opened it yet: create it from the same script the site uses
                    using (var init = c.CreateCommand())
                    {
                        // The script runs inside one transaction, so it is applied as a whole; its
                        // path is the database path with .sql in place of .db.
                        init.CommandText = "BEGIN;" + File.ReadAllText(Path.ChangeExtension(DbFile, ".sql")) + ";COMMIT;";
                        init.ExecuteNonQuery();
                    }
                using (var cmd = c.CreateCommand())
                {
                    cmd.CommandText = sql;
                    // Arguments bind by position to @p0, @p1 and so on; the result is the first
                    // column of the first row, or null when the query returns no row.
                    for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i]);
                    return cmd.ExecuteScalar();
                }
            }
        }

        public Browser NewBrowser() { return new Browser(BaseUrl); }

        public void Dispose()
        {
            // Sends SIGTERM to the run.sh process and waits up to 10 s; errors are swallowed so
            // the folder is still deleted.
            try { Process.Start("kill", "-TERM " + server.Id).WaitForExit(); server.WaitForExit(10000); } catch { }
            try { Directory.Delete(SiteDir, true); } catch { }
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture> { }
}

/*
 * Site builds a throwaway copy of the site with its own SQLite database, starts it and waits until
 * it answers; SiteCollection makes xUnit share one Site across the site collection and dispose it
 * afterwards. Browser's Send needs the token that LogIn scrapes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace BackEnd.Tests
{
    // The site started by the README's ./start (nginx and fastcgi-mono-server4 on 127.0.0.1:8080),
    // served from a copy of src/ with a fresh database holding the shopadmin login.
    public class Site : IDisposable
    {
        public const string Password = "test-pass";
        /// <summary>
        /// Four levels up from the test assembly's base directory, where src and the start script
        /// must lie.
        /// </summary>
        static readonly string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        readonly string dir = Path.Combine(Path.GetTempPath(), "backend-" + Guid.NewGuid().ToString("N"));

        public Site()
        {
            // Deleting copied .db and .pid files means the database and pid files come only from
            // this run.
            Shell($"cp -r '{root}/src' '{dir}' && rm -f '{dir}'/App_Data/*.db '{dir}'/*.pid && sqlite3 '{dir}/App_Data/shop.db' < '{dir}/App_Data/schema.sql'");
            Sql($"INSERT INTO Login (name, password) VALUES ('shopadmin', '{Password}')");
            Shell($"'{root}/start' '{dir}'");
            // Up to 61 tries a second apart: failures at i = 0 to 59 are caught and slept on, and
            // the one at i = 60 escapes, so the constructor throws.
            for (int i = 0; ; i++)
            {
                try
                {
                    new Browser().Get("/");
                    return;
                }
                catch (Exception) when (i < 60)
                {
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// The statement sits inside shell double quotes, so it must not contain double quotes, $,
        /// backticks or backslashes.
        /// </summary>
        public void Sql(string sql) => Shell($"sqlite3 '{dir}/App_Data/shop.db' \"{sql}\"");

        /// <summary>
        /// Relies on the start script having written both pid files into the folder.
        /// </summary>
        public void Dispose() => Shell($"kill $(cat '{dir}/fastcgi.pid' '{dir}/nginx.pid') && rm -rf '{dir}'");

        static void Shell(string command)
        {
            using (var sh = Process.Start(new ProcessStartInfo("sh") { UseShellExecute = false, RedirectStandardInput = true }))
            {
                // set -e makes the shell exit non-zero at the first failing command, which the
                // assertion then reports.
                sh.StandardInput.WriteLine("set -e; " + command);
                sh.StandardInput.Close();
                sh.WaitForExit();
                Assert.Equal(0, sh.ExitCode);
            }
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }

    // One visitor of the site, keeping its session cookie; redirects are followed.
    public class Browser
    {
        readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri("http://127.0.0.1:8080") };
        /// <summary>
        /// Set only by LogIn; Send before LogIn passes null to EscapeDataString, which throws.
        /// </summary>
        string token;

        public string Get(string path) => Read(client.GetAsync(path).Result);

        public string Post(string path, string form) => Read(client.PostAsync(path, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result);

        // Posts a form as the site's own forms do, with the anti-forgery token of an order form.
        public string Send(string path, string form) => Post(path, form + "&__RequestVerificationToken=" + Uri.EscapeDataString(token));

        public Browser LogIn()
        {
            Post("/Home/LoginOK", "name=shopadmin&password=" + Site.Password);
            // Taken from the hidden field of the Zone1 page; with no match, Groups[1].Value is
            // empty.
            token = Regex.Match(Get("/Home/Zone1"), "__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)").Groups[1].Value;
            return this;
        }

        static string Read(HttpResponseMessage response)
        {
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsStringAsync().Result;
        }
    }
}

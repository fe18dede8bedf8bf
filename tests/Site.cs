using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The site served by WebApplication1/start on free loopback ports, for one test class. The
    /// record count falls by ten at every bind for the life of the server, so tests read the total
    /// that a page prints. Disposing ends the script's whole process tree.
    /// </summary>
    public sealed class Site : IDisposable
    {
        private readonly HttpClient client = new HttpClient();
        private readonly Process server;
        private readonly string url;

        public Site()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "WebApplication1", "start")))
                root = Path.GetDirectoryName(root);
            var listeners = new[] { new TcpListener(IPAddress.Loopback, 0), new TcpListener(IPAddress.Loopback, 0) };
            foreach (var listener in listeners) listener.Start();
            var start = new ProcessStartInfo("bash", Path.Combine(root, "WebApplication1", "start"));
            start.Environment["PORT"] = ((IPEndPoint)listeners[0].LocalEndpoint).Port.ToString();
            start.Environment["FCGI_PORT"] = ((IPEndPoint)listeners[1].LocalEndpoint).Port.ToString();
            foreach (var listener in listeners) listener.Stop();
            url = "http://127.0.0.1:" + start.Environment["PORT"] + "/";
            server = Process.Start(start);
            // Mono's server answers 404 for an unknown page once it is up; that binds nothing.
            for (var until = DateTime.Now.AddMinutes(1); Status("ready") != HttpStatusCode.NotFound; Thread.Sleep(300))
            {
                if (DateTime.Now > until)
                    throw new TimeoutException("the site did not start");
            }
        }

        public HttpStatusCode? Status(string path)
        {
            try { return client.GetAsync(url + path).Result.StatusCode; }
            catch (AggregateException) { return null; }
        }

        public Page Get()
        {
            return Read(client.GetAsync(url).Result);
        }

        /// <summary>
        /// Posts the form as __doPostBack('DataPager1', argument) does: every named input of the
        /// previous page with its value, the event fields, then the given fields over them.
        /// </summary>
        public Page PostBack(Page previous, string argument, params (string Name, string Value)[] fields)
        {
            var form = previous.Inputs();
            form["__EVENTTARGET"] = "DataPager1";
            form["__EVENTARGUMENT"] = argument;
            foreach (var field in fields)
                form[field.Name] = field.Value;
            return Read(client.PostAsync(url, new FormUrlEncodedContent(form)).Result);
        }

        private static Page Read(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return new Page(Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().Result));
        }

        public void Dispose()
        {
            // The script ends both servers when it is told to stop; the whole tree goes if it does not.
            Process.Start("kill", server.Id.ToString()).WaitForExit();
            if (!server.WaitForExit(10000))
                server.Kill(entireProcessTree: true);
        }
    }

    public sealed class Page
    {
        public readonly string Html;

        public Page(string html)
        {
            Html = html;
        }

        /// <summary>The record count that the page prints.</summary>
        public int Total => int.Parse(Regex.Match(Html, "总记录数：(-?\\d+)").Groups[1].Value);

        public int PageCount => (Total + 9) / 10;

        /// <summary>
        /// The pager's items in order: the current page in brackets, an item drawn pgEmpty in
        /// parentheses.
        /// </summary>
        public string Pager => string.Join(" ", Regex.Matches(Regex.Match(Html, "<ul class=\"pages\">(.*?)</ul>").Groups[1].Value, "<li class=\"([^\"]*)\"[^>]*>([^<]*)</li>")
            .Select(m => m.Groups[1].Value.Contains("pgCurrent") ? "[" + m.Groups[2].Value + "]" : m.Groups[1].Value.Contains("pgEmpty") ? "(" + m.Groups[2].Value + ")" : m.Groups[2].Value));

        /// <summary>The __doPostBack argument of the pager item with this text.</summary>
        public string Argument(string label)
        {
            return Regex.Match(Html, "__doPostBack\\('DataPager1','([^']*)'\\)\">" + Regex.Escape(label) + "</li>").Groups[1].Value;
        }

        public Dictionary<string, string> Inputs()
        {
            var inputs = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
            {
                string name = Regex.Match(input.Value, " name=\"([^\"]*)\"").Groups[1].Value;
                if (name != "")
                    inputs[name] = WebUtility.HtmlDecode(Regex.Match(input.Value, " value=\"([^\"]*)\"").Groups[1].Value);
            }
            return inputs;
        }

        public string Field(string name)
        {
            return Inputs()[name];
        }

        /// <summary>The page numbers from first to last, the current one in brackets.</summary>
        public static string Numbers(int first, int last, int current)
        {
            return string.Join(" ", Enumerable.Range(first, last - first + 1).Select(i => i == current ? "[" + i + "]" : i.ToString()));
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Xunit;

namespace ConsoleApplication1.Tests
{
    public class ProgramTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentQueue<string> reports = new ConcurrentQueue<string>();
        private readonly string page;

        public ProgramTests()
        {
            // Binding port 0 lets the system pick a free loopback port; the probe is stopped so
            // the HTTP listener can take that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string root = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            page = root + "page";
            listener.Prefixes.Add(root);
            listener.Start();
            _ = Serve();
        }

        // The page writes an image whose address tells whether its tab was opened from another tab,
        // so the load that the driver waits for includes the report.
        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                string opener = context.Request.QueryString["opener"];
                if (opener != null)
                {
                    reports.Enqueue(opener);
                }
                // A report request gets an empty body, so it never writes another image and the
                // page loads only one report per tab.
                byte[] body = Encoding.UTF8.GetBytes(opener != null ? "" :
                    "<script>document.write('<img src=\"report?opener=' + !!window.opener + '\">');</script>");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private static string Run(string input, params string[] args)
        {
            StringWriter output = new StringWriter();
            // Console streams are process-wide, so the program's prompts read this input and write
            // into this output.
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            Assembly.Load("ConsoleApplication1").EntryPoint.Invoke(null, new object[] { args });
            return output.ToString();
        }

        private static void WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Gives up after 30 seconds without failing; the caller's assertion then reports the
            // missing data.
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(30))
            {
                Thread.Sleep(100);
            }
        }

        // Waits for count reports and takes all that came, first tabs ("false") first.
        private string[] Reports(int count)
        {
            WaitFor(() => reports.Count >= count);
            // Arrival order varies between tabs, so sorting puts "false" before "true".
            string[] taken = reports.OrderBy(report => report).ToArray();
            reports.Clear();
            return taken;
        }

        [Fact]
        public void AskingModeAsksAgainOnBadCountsThenOpensEachBrowserWithItsTabs()
        {
            // The first input line is an empty address.
            Assert.Contains("can not be open", Run("\n1\n1\nY\n"));
            // "many" is a bad count that makes the program ask again; two browsers with two tabs
            // each send four reports.
            string output = Run(page + "\nmany\n2\n2\nY\n");

            Assert.Contains("Enter correct data", output);
            Assert.Contains("Done!", output);
            Assert.Equal(new[] { "false", "false", "true", "true" }, Reports(4));
            WaitFor(() => Process.GetProcessesByName("geckodriver").Length == 0);
            Assert.Empty(Process.GetProcessesByName("geckodriver"));
        }

        [Fact]
        public void ArgumentModeOpensEachBrowserWithItsTabsAndFallsBackToOneOnBadArguments()
        {
            Run("", page, "2", "2");
            Assert.Equal(new[] { "false", "false", "true", "true" }, Reports(4));

            // With the counts missing, one browser opens one tab, which sends one report.
            Assert.Contains("Entered data is invalid", Run("", page));
            Assert.Equal(new[] { "false" }, Reports(1));
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ConsoleApplication1
{
    internal class Program
    {
        private static string webPagePath="";

        private const int SW_HIDE = 0;
        private const int SW_SHOW = 5;

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        static void Main(string[] args)
        {
            int tabs = 1, browsers = 1;
            if (args.Length == 0)
            {
                string exit = "";
                Console.Write("Enter web page path:  ");
                webPagePath = Console.ReadLine();
                while (!exit.Equals("Y"))
                {
                    try
                    {
                        Console.Write("Enter number of browsers:  ");
                        // Int16.Parse throws on non-numbers and on values outside -32768..32767,
                        // and the loop then asks again. Zero or negative counts open nothing.
                        browsers = Int16.Parse(Console.ReadLine());
                        Console.Write("Enter number of tabs:  ");
                        tabs = Int16.Parse(Console.ReadLine());
                    }
                    catch (ArgumentNullException)
                    {
                        break;
                    }
                    catch (Exception)
                    {
                        Console.WriteLine("Enter correct data");
                        continue;
                    }
                    Browser.Load(webPagePath, browsers, tabs);
                    Console.WriteLine("Done!");
                    Console.Write("Exit ? Y/N:  ");
                    // Any answer other than y or Y asks for new counts, reusing the same page
                    // path.
                    exit = Console.ReadLine()?.ToUpper() ?? "Y";
                }

            }
            else
            {
                var handle = GetConsoleWindow();
                // The console is hidden only in argument mode, so error text there is not seen.
                ShowWindow(handle, SW_HIDE);
                try
                {
                    webPagePath = args[0];
                    browsers = Int16.Parse(args[1]);
                    tabs = Int16.Parse(args[2]);

                }
                catch ( Exception exception)
                {
                    Console.WriteLine("Entered data is invalid" + exception);
                }
                finally
                {
                    // This runs whether or not parsing succeeded. Values not yet parsed keep 1
                    // browser and 1 tab, and the path stays empty.
                    Browser.Load(webPagePath, browsers, tabs);
                }
            }
            // This matches geckodriver by name on the whole machine, including instances this
            // program did not start.
            Process[] processGeckodriver = Process.GetProcessesByName("geckodriver");

            foreach (Process curProcess in processGeckodriver)
            {
                curProcess.Kill();
            }
        }
    }
}

using OpenQA.Selenium;
using OpenQA.Selenium.Firefox;

using System;

namespace ConsoleApplication1
{
    internal class Browser
    {
        private static readonly FirefoxOptions opt = new FirefoxOptions
        {
            BrowserExecutableLocation = @"c:\program files\mozilla firefox\firefox.exe"
        };
        private static IWebDriver driver;

        private static void Open(string webPagePath)
        {
            try
            {
                // window.open() with no arguments opens a new tab. The newest handle is taken to be
                // last in WindowHandles, so the driver switches to it before navigating.
                ((IJavaScriptExecutor)driver).ExecuteScript("window.open();");
                driver.SwitchTo().Window(driver.WindowHandles[driver.WindowHandles.Count - 1]);
                driver.Navigate().GoToUrl(webPagePath);
            }
            catch (Exception)
            {
                Console.WriteLine(" Page does not exists or can not be open.");
            }
        }

        public static void Load(string webPagePath = "", int browsers = 0, int tabs = 0)
        {
            for (int j = 0; j < browsers; j++)
            {
                // Each window gets a new driver that replaces the previous one, and earlier
                // windows stay open.
                driver = new FirefoxDriver(opt);
                try
                {
                    driver.Navigate().GoToUrl(webPagePath);
                }
                catch (Exception)
                {
                    Console.WriteLine(" Page does not exists or can not be open.");
                }
                // i starts at 1 because the window already shows the page as its first tab, so 3
                // tabs means 2 extra tabs.
                for (int i = 1; i < tabs; i++)
                {

                    Open(webPagePath);

                }
            }
        }
    }
}

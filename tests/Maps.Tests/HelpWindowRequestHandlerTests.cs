/*
 * Checks what HelpWindowRequestHandler.OnBeforeResourceLoad returns for given addresses, passing
 * null for every argument except a small IRequest that carries only a URL. Https and ftp addresses
 * of pages or PDFs must keep loading. A mailto link must cancel the load and be started by its
 * exact text. That test writes a shell script named as the link into a fresh temporary folder and
 * puts the folder first on PATH. It then watches for a marker file that the script creates when it
 * runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using CefSharp;
using Maps.Handlers;
using Xunit;

namespace Maps.Tests
{
    /// <summary>
    /// The help browser's decision on each address it loads.
    /// </summary>
    public class HelpWindowRequestHandlerTests
    {
        [Theory]
        [InlineData("https://localhost/UserGuide/index.html")]
        [InlineData("ftp://localhost/UserGuide/Manual.pdf")]
        public void OnBeforeResourceLoad_PageOrPdfOfAnotherScheme_Continues(string url)
        {
            var handler = new HelpWindowRequestHandler();

            var result = handler.OnBeforeResourceLoad(null, null, null, new Request { Url = url }, null);

            Assert.Equal(CefReturnValue.Continue, result);
        }

        [Fact]
        public void OnBeforeResourceLoad_MailLink_StartsTheLinkAsGiven()
        {
            // A program named as the link stands in for the mail client the link is handed to.
            const string link = "mailto:Support@Example.COM";
            // A random folder name keeps separate test runs from using the same files.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string started = Path.Combine(folder, "started");
            string path = Environment.GetEnvironmentVariable("PATH");
            Directory.CreateDirectory(folder);
            // The file name is the whole link, colon included, so a program started under that
            // name resolves to this script, which then creates the marker file.
            File.WriteAllText(Path.Combine(folder, link), "#!/bin/sh\ntouch '" + started + "'\n");
            // Waiting for chmod ensures the script is executable before the handler tries to start
            // it.
            Process.Start("chmod", "+x '" + Path.Combine(folder, link) + "'").WaitForExit();
            // Putting the folder first makes the lookup find this script before any other program
            // of the same name.
            Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);
            try
            {
                var result = new HelpWindowRequestHandler().OnBeforeResourceLoad(null, null, null, new Request { Url = link }, null);

                Assert.Equal(CefReturnValue.Cancel, result);
                // The started program runs on its own, so the test waits up to 100 × 50 ms, about
                // five seconds, for the marker.
                for (int i = 0; i < 100 && !File.Exists(started); i++)
                {
                    Thread.Sleep(50);
                }

                Assert.True(File.Exists(started));
            }
            finally
            {
                // PATH is restored before the folder is removed, so later tests see the original
                // environment.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(folder, true);
            }
        }

        private class Request : IRequest
        {
            public string Url { get; set; }
        }
    }
}

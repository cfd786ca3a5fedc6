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

        private class Request : IRequest
        {
            public string Url { get; set; }
        }
    }
}

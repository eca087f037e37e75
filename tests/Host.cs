/*
 * Connect logs in with a refresh token of the accepted 1/ form and stops the test at once if the
 * answer is not OK.
 */
using System.Xml.Linq;
using Xunit;

namespace GoogleConnect.Tests
{
    // Plays the COM host: an authenticated GoogleConnector, and its XML answers parsed.
    internal static class Host
    {
        public static GoogleConnector Connect()
        {
            var connector = new GoogleConnector();
            Assert.Equal("OK", connector.InvokeGoogle("Authenticate", "ClientId=client;ClientSecret=secret;RefreshToken=1/test;"));
            return connector;
        }

        /// <summary>
        /// Parsing throws on any answer that is not XML, such as the empty string a delete returns.
        /// </summary>
        public static XElement Call(this GoogleConnector connector, string name, string request)
        {
            return XElement.Parse(connector.InvokeGoogle(name, request));
        }
    }
}

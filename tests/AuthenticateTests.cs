/*
 * Checks how GoogleConnector answers Authenticate, and what a later call returns when it cannot
 * run: after a refused login, before any login, and on request text that is not XML. Each such
 * call answers with an error element carrying the method name, a message, the exception type and
 * the request as received.
 */
using Xunit;

namespace GoogleConnect.Tests
{
    public class AuthenticateTests
    {
        [Fact]
        public void AnswersOkForAnAcceptedRefreshTokenAndFailForARefusedOne()
        {
            var connector = new GoogleConnector();
            Assert.Equal("OK", connector.InvokeGoogle("Authenticate", "ClientId=client;ClientSecret=secret;RefreshToken=1/abc;"));
            Assert.Equal("FAIL", connector.InvokeGoogle("Authenticate", "ClientId=client;ClientSecret=secret;RefreshToken=revoked;"));
            Assert.Equal("FAIL", connector.InvokeGoogle("Authenticate", "ClientSecret=secret;RefreshToken=1/abc;"));

            // The last two logins were refused, so this call answers with their reason,
            // invalid_grant, instead of using the first, accepted login.
            var error = connector.Call("Tasks.GetTaskLists", "");
            Assert.Equal("error", error.Name.LocalName);
            Assert.Equal("invalid_grant", (string)error.Element("message"));
        }

        [Fact]
        public void CallBeforeAuthenticateComesBackAsError()
        {
            var error = new GoogleConnector().Call("Calendar.GetCalendars", "");

            Assert.Equal("error", error.Name.LocalName);
            Assert.Equal("Calendar.GetCalendars", (string)error.Attribute("method"));
            Assert.Contains("not properly initialized", (string)error.Element("message"));
        }

        [Fact]
        public void MalformedRequestComesBackAsWellFormedErrorHoldingTheRequest()
        {
            // The stray ]]> in text and the unclosed end tag make this fail to parse, yet the
            // received element must echo it unchanged.
            const string request = "<request><tasklist>@default]]></request";

            var error = Host.Connect().Call("Tasks.GetTasks", request);

            Assert.Equal("System.Xml.XmlException", (string)error.Element("exception"));
            Assert.Equal(request, (string)error.Element("received"));
        }
    }
}

// Stand-in for Google.Apis.Authentication and its OAuth2 part (not served by NuGet here): the authenticator
// that the Calendar and Tasks stand-in services ask for an access token before each request.
using System;
using System.Net;
using DotNetOpenAuth.OAuth2;

namespace Google.Apis.Authentication
{
    public interface IAuthenticator
    {
        void ApplyAuthenticationToRequest(HttpWebRequest request);
    }
}

namespace Google.Apis.Authentication.OAuth2
{
    public static class GoogleAuthenticationServer
    {
        public static readonly AuthorizationServerDescription Description = new AuthorizationServerDescription
        {
            AuthorizationEndpoint = new Uri("https://accounts.google.com/o/oauth2/auth")
        };
    }

    public class NativeApplicationClient : UserAgentClient
    {
        public NativeApplicationClient(AuthorizationServerDescription authorizationServer, string clientIdentifier, string clientSecret)
            : base(authorizationServer, clientIdentifier, clientSecret)
        {
        }
    }

    public class OAuth2Authenticator<TClient> : IAuthenticator where TClient : UserAgentClient
    {
        private readonly TClient _client;
        private readonly Func<TClient, IAuthorizationState> _authProvider;
        private IAuthorizationState _state;

        public OAuth2Authenticator(TClient client, Func<TClient, IAuthorizationState> authProvider)
        {
            _client = client;
            _authProvider = authProvider;
        }

        public void ApplyAuthenticationToRequest(HttpWebRequest request)
        {
            // The provider is asked once, on the first request, and its state is reused for every
            // later one; this stub never refreshes an expired token, unlike the library's
            // authenticator, which does.
            if (_state == null)
                _state = _authProvider(_client);
            if (!string.IsNullOrEmpty(_state.AccessToken))
                request.Headers[HttpRequestHeader.Authorization] = "Bearer " + _state.AccessToken;
        }
    }
}

// Stand-in for DotNetOpenAuth's OAuth2 client (not served by NuGet here): the members GoogleConnect calls,
// talking to the sign-in service stand-in in SignInService.cs instead of Google's authorization server.
using System;
using System.Collections.Generic;

namespace DotNetOpenAuth.Messaging
{
    public class ProtocolException : Exception
    {
        public ProtocolException(string message)
            : base(message)
        {
        }
    }
}

namespace DotNetOpenAuth.OAuth2
{
    using Google.Apis.Authentication;

    public class AuthorizationServerDescription
    {
        public Uri AuthorizationEndpoint { get; set; }
    }

    public interface IAuthorizationState
    {
        ICollection<string> Scope { get; }
        string AccessToken { get; set; }
        string RefreshToken { get; set; }
    }

    public class AuthorizationState : IAuthorizationState
    {
        public AuthorizationState(IEnumerable<string> scopes)
        {
            Scope = new HashSet<string>(scopes);
        }

        public ICollection<string> Scope { get; private set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
    }

    public class UserAgentClient
    {
        private readonly AuthorizationServerDescription _authorizationServer;
        private readonly string _clientIdentifier;

        /// <summary>
        /// clientSecret is dropped in this stub; DotNetOpenAuth's client keeps it and sends it with
        /// its token requests.
        /// </summary>
        public UserAgentClient(AuthorizationServerDescription authorizationServer, string clientIdentifier, string clientSecret)
        {
            _authorizationServer = authorizationServer;
            _clientIdentifier = clientIdentifier;
        }

        public Uri RequestUserAuthorization(IAuthorizationState authorization)
        {
            return new Uri(_authorizationServer.AuthorizationEndpoint + "?response_type=code&redirect_uri=urn:ietf:wg:oauth:2.0:oob" +
                "&client_id=" + Uri.EscapeDataString(_clientIdentifier ?? "") +
                "&scope=" + Uri.EscapeDataString(string.Join(" ", authorization.Scope)));
        }

        public IAuthorizationState ProcessUserAuthorization(string authorizationCode, IAuthorizationState authorization)
        {
            string refreshToken;
            authorization.AccessToken = SignInService.Exchange(_clientIdentifier, authorizationCode, out refreshToken);
            authorization.RefreshToken = refreshToken;
            return authorization;
        }

        public bool RefreshAuthorization(IAuthorizationState authorization)
        {
            authorization.AccessToken = SignInService.Refresh(_clientIdentifier, authorization.RefreshToken);
            return true;
        }
    }
}

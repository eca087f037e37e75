/*
 * Holds the OAuth2 client credentials, read from a credentials string split on '=' and ';' under
 * the keys ClientId, ClientSecret and RefreshToken, and turns them into authorization for two
 * kinds of client: an authenticator for the Google API services and RequestSettings for the GData
 * contacts client. Both paths reuse a stored refresh token when there is one; otherwise they ask
 * the user for a code through the authorization flow, exchange it and keep the new refresh token
 * in Credentials. Credentials is shared, mutable state: an interactive sign-in writes to it, and
 * UpdateCredentials replaces it entirely.
 */
using System;
using DotNetOpenAuth.Messaging;
using DotNetOpenAuth.OAuth2;
using Google.Apis.Authentication.OAuth2;
using Google.GData.Client;
using GoogleConnect.Helper;

namespace GoogleConnect.Authentication
{
    public class Credentials
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string RefreshToken { get; set; }
    }

    public class AuthenticationManager
    {
        #region Fields
        /// <summary>
        /// Every authorization asks for all three scopes, so one refresh token serves calendar,
        /// tasks and contacts; the GData path sends them joined with spaces.
        /// </summary>
        private static readonly string[] _scopes =
        {
            "https://www.googleapis.com/auth/calendar",
            "https://www.googleapis.com/auth/tasks",
            "https://www.google.com/m8/feeds/"
        };
        /// <summary>
        /// Out-of-band redirect: Google shows the code to the user instead of redirecting to an
        /// address, which is why the dialog asks for the code to be typed in.
        /// </summary>
        private const string _redirectUri = "urn:ietf:wg:oauth:2.0:oob";

        private readonly IAuthorizationFlow _flow;
        #endregion

        #region Constructors
        public AuthenticationManager(string credentials)
        {
            _flow = new AuthorizationDialog();
            UpdateCredentials(credentials);
        }
        #endregion

        #region Properties
        public Credentials Credentials { get; private set; }
        #endregion

        #region Methods
        public void UpdateCredentials(string credentials)
        {
            // A null string is treated as empty; a key missing from the string leaves its property
            // null, because TryGetValue sets the out value to null when the key is absent.
            var values = StringUtil.ToDictonary(credentials ?? "", '=', ';');
            string clientId, clientSecret, refreshToken;
            values.TryGetValue("ClientId", out clientId);
            values.TryGetValue("ClientSecret", out clientSecret);
            values.TryGetValue("RefreshToken", out refreshToken);
            Credentials = new Credentials { ClientId = clientId, ClientSecret = clientSecret, RefreshToken = refreshToken };
        }

        public bool CheckRefreshToken(string refreshToken)
        {
            try
            {
                // Tests the given token without storing it, since Credentials is not touched; only
                // a ProtocolException becomes false, and other exceptions reach the caller.
                return _CreateClient().RefreshAuthorization(new AuthorizationState(_scopes) { RefreshToken = refreshToken });
            }
            catch (ProtocolException)
            {
                return false;
            }
        }

        public OAuth2Authenticator<NativeApplicationClient> CreateOauth2Authenticator()
        {
            // Leaves the choice between refreshing and prompting to _GetAuthorization, which the
            // authenticator calls with the client it was given.
            return new OAuth2Authenticator<NativeApplicationClient>(_CreateClient(), _GetAuthorization);
        }

        public RequestSettings CreateRequestSettings()
        {
            var parameters = new OAuth2Parameters
            {
                ClientId = Credentials.ClientId,
                ClientSecret = Credentials.ClientSecret,
                RedirectUri = _redirectUri,
                Scope = String.Join(" ", _scopes),
                RefreshToken = Credentials.RefreshToken
            };
            // With a stored refresh token only the access token is renewed; otherwise the user
            // supplies a code, it is exchanged, and the refresh token that comes back is kept for
            // later calls.
            if (!String.IsNullOrWhiteSpace(parameters.RefreshToken))
                OAuthUtil.RefreshAccessToken(parameters);
            else
            {
                parameters.AccessCode = _flow.RetrieveAuthorization(parameters);
                OAuthUtil.GetAccessToken(parameters);
                Credentials.RefreshToken = parameters.RefreshToken;
            }
            return new RequestSettings("GoogleConnect", parameters);
        }
        #endregion

        #region Private methods
        private NativeApplicationClient _CreateClient()
        {
            return new NativeApplicationClient(GoogleAuthenticationServer.Description, Credentials.ClientId, Credentials.ClientSecret);
        }

        /// <summary>
        /// Makes the same choice as CreateRequestSettings, through the OAuth2 client: refresh with
        /// the stored token, or prompt, exchange the code and store the returned refresh token in
        /// Credentials.
        /// </summary>
        private IAuthorizationState _GetAuthorization(NativeApplicationClient client)
        {
            IAuthorizationState state = new AuthorizationState(_scopes);
            if (!String.IsNullOrWhiteSpace(Credentials.RefreshToken))
            {
                state.RefreshToken = Credentials.RefreshToken;
                client.RefreshAuthorization(state);
                return state;
            }
            state = client.ProcessUserAuthorization(_flow.RetrieveAuthorization(client, state), state);
            Credentials.RefreshToken = state.RefreshToken;
            return state;
        }
        #endregion
    }
}

// Stand-in for Google's sign-in service (OAuth2 token endpoint), which is not rebuilt here: it hands out tokens
// for a non-empty authorization code and refreshes the refresh tokens of the form it hands out.
using System;
using DotNetOpenAuth.Messaging;

namespace Google.Apis.Authentication
{
    internal static class SignInService
    {
        public static string Exchange(string clientId, string authorizationCode, out string refreshToken)
        {
            if (string.IsNullOrWhiteSpace(clientId) || string.IsNullOrWhiteSpace(authorizationCode))
                throw new ProtocolException("invalid_grant");
            refreshToken = "1/" + Guid.NewGuid().ToString("N");
            return NewAccessToken();
        }

        public static string Refresh(string clientId, string refreshToken)
        {
            if (string.IsNullOrWhiteSpace(clientId) || refreshToken == null || !refreshToken.StartsWith("1/") || refreshToken.Length == 2)
                throw new ProtocolException("invalid_grant");
            return NewAccessToken();
        }

        private static string NewAccessToken()
        {
            return "ya29." + Guid.NewGuid().ToString("N");
        }
    }
}

/*
 * Declares how an authorization string is obtained, either from an OAuth2 user-agent client with
 * its authorization state or from GData OAuth2 parameters.
 */
using System.Security.Cryptography;
using DotNetOpenAuth.OAuth2;
using Google.GData.Client;
using Google.GData.Extensions;
using System.Windows.Forms;
using System.Security.Principal;

namespace GoogleConnect.Authentication
{
    public interface IAuthorizationFlow
    {
        string RetrieveAuthorization(UserAgentClient client, IAuthorizationState state);
        string RetrieveAuthorization(OAuth2Parameters parameters);
    }
}

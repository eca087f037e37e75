// Stand-in for the Google.GData client library (not served by NuGet here): the members GoogleConnect calls of
// Google.GData.Client and Google.GData.Extensions, with OAuth2 talking to the stand-in in SignInService.cs.
using System;
using System.Collections.Generic;
using Google.Apis.Authentication;

namespace Google.GData.Client
{
    public class GDataRequestException : Exception
    {
        public GDataRequestException(string message)
            : base(message)
        {
        }
    }

    public class ExtensionCollection<T> : List<T>
    {
    }

    public abstract class Entry
    {
        public string Id { get; set; }
        public string Self { get; set; }
        public DateTime Updated { get; set; }
        public bool Deleted { get; set; }
    }

    public class Feed<T> where T : Entry
    {
        internal Feed(IEnumerable<T> entries)
        {
            Entries = entries;
        }

        public IEnumerable<T> Entries { get; private set; }
    }

    public class OAuth2Parameters
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string RedirectUri { get; set; }
        public string Scope { get; set; }
        public string AccessCode { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
    }

    public static class OAuthUtil
    {
        public static string CreateOAuth2AuthorizationUrl(OAuth2Parameters parameters)
        {
            return "https://accounts.google.com/o/oauth2/auth?response_type=code" +
                "&redirect_uri=" + Uri.EscapeDataString(parameters.RedirectUri ?? "") +
                "&client_id=" + Uri.EscapeDataString(parameters.ClientId ?? "") +
                "&scope=" + Uri.EscapeDataString(parameters.Scope ?? "");
        }

        public static void GetAccessToken(OAuth2Parameters parameters)
        {
            string refreshToken;
            parameters.AccessToken = SignInService.Exchange(parameters.ClientId, parameters.AccessCode, out refreshToken);
            parameters.RefreshToken = refreshToken;
        }

        public static void RefreshAccessToken(OAuth2Parameters parameters)
        {
            parameters.AccessToken = SignInService.Refresh(parameters.ClientId, parameters.RefreshToken);
        }
    }

    public class RequestSettings
    {
        /// <summary>
        /// applicationName is ignored in this stub, whereas the GData RequestSettings keeps it as
        /// its Application name.
        /// </summary>
        public RequestSettings(string applicationName, OAuth2Parameters parameters)
        {
            OAuth2Parameters = parameters;
        }

        public OAuth2Parameters OAuth2Parameters { get; private set; }
    }
}

namespace Google.GData.Extensions
{
    public class Name
    {
        public string FullName { get; set; }
        public string FamilyName { get; set; }
        public string GivenName { get; set; }
        public string NamePrefix { get; set; }
        public string NameSuffix { get; set; }
        public string AdditionalName { get; set; }
    }

    public class EMail
    {
        public string Address { get; set; }
        public string Label { get; set; }
        public string Rel { get; set; }
        public bool Primary { get; set; }
    }

    public class PhoneNumber
    {
        public string Value { get; set; }
        public string Label { get; set; }
        public string Rel { get; set; }
        public bool Primary { get; set; }
    }

    public class StructuredPostalAddress
    {
        public string Street { get; set; }
        public string Postcode { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string Country { get; set; }
        public string Label { get; set; }
        public string Rel { get; set; }
        public bool Primary { get; set; }
    }

    public class ExtendedProperty
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}

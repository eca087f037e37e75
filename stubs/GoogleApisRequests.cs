// Stand-in for the request side of the Google APIs client library (not served by NuGet here): each request
// asks the service's authenticator for an access token, then runs against the service's in-process store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Google.Apis.Authentication;

namespace Google
{
    public class GoogleApiException : Exception
    {
        public GoogleApiException(string message)
            : base(message)
        {
        }
    }
}

namespace Google.Apis.Requests
{
    public abstract class ClientServiceRequest<TResponse>
    {
        private readonly IAuthenticator _authenticator;

        protected ClientServiceRequest(IAuthenticator authenticator)
        {
            _authenticator = authenticator;
        }

        public TResponse Fetch()
        {
            // Nothing is sent: the request only collects the header the authenticator sets, a
            // missing one throws, and Execute then answers in-process, whereas the library's Fetch
            // calls the service over HTTP.
            var request = WebRequest.CreateHttp("https://www.googleapis.com/");
            _authenticator.ApplyAuthenticationToRequest(request);
            if (request.Headers[HttpRequestHeader.Authorization] == null)
                throw new GoogleApiException("Unauthorized: Login Required");
            return Execute();
        }

        protected abstract TResponse Execute();
    }

    internal static class RequestUtil
    {
        public static string Now()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
        }

        public static DateTimeOffset? Time(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            return DateTimeOffset.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
        }

        public static List<T> Page<T>(IEnumerable<T> items, long? maxResults, string pageToken, out string nextPageToken)
        {
            var all = items.ToList();
            // Page tokens here are decimal offsets into the list, unlike the service's opaque
            // tokens.
            var skip = string.IsNullOrEmpty(pageToken) ? 0 : int.Parse(pageToken, CultureInfo.InvariantCulture);
            var take = maxResults.HasValue ? (int)maxResults.Value : all.Count;
            nextPageToken = skip + take < all.Count ? (skip + take).ToString(CultureInfo.InvariantCulture) : null;
            var page = all.Skip(skip).Take(take).ToList();
            return page.Count > 0 ? page : null;
        }

        public static T Find<T>(IEnumerable<T> items, Func<T, bool> match, string what, string id)
        {
            var item = items.FirstOrDefault(match);
            if (item == null)
                throw new GoogleApiException("Not Found: " + what + " " + id);
            return item;
        }
    }
}

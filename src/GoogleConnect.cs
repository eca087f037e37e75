/*
 * Provides a COM-visible entry point that takes a request string and a name of the form
 * "Prefix.Method", and passes the request to the matching method on a registered delegator. The
 * delegator is found by its prefix and the method is called by reflection. An "Authenticate" call
 * creates or updates one AuthenticationManager and initializes every delegator with it, so it must
 * come before calls that need credentials. Any exception is turned into an XML error response.
 * When a call changes the refresh token, the new token is appended to the response.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GoogleConnect.Authentication;
using GoogleConnect.Calendar;
using GoogleConnect.Helper;
using GoogleConnect.Tasks;
using System.Runtime.InteropServices;
using StringUtil = GoogleConnect.Helper.StringUtil;
using GoogleConnect.Contacts;

namespace GoogleConnect
{
    [ComVisible(true)]
    public interface IGoogleConnector
    {
        string InvokeGoogle(string name, string request);
    }

    [ComVisible(true)]
    public class GoogleConnector : IGoogleConnector
    {
        #region Fields

        private AuthenticationManager _authMgr;
        private readonly IDictionary<string, GoogleDelegatorBase> _delegators;

        #endregion

        #region Static

        /// <summary>
        /// The keys are the prefixes that InvokeGoogle matches. Dictionary.Add throws on a
        /// duplicate key.
        /// </summary>
        private static void RegisterDelegators(IDictionary<string, GoogleDelegatorBase> delegators)
        {
            delegators.Add("Calendar", new CalendarDelegator());
            delegators.Add("Tasks", new TasksDelegator());
            delegators.Add("Contacts", new ContactsDelegator());
        }

        #endregion

        #region Constructors

        public GoogleConnector()
        {
            // The manager stays null until "Authenticate" is called, and until then no refresh
            // token is appended to responses.
            _authMgr = null;
            _delegators = new Dictionary<string, GoogleDelegatorBase>();
            RegisterDelegators(_delegators);
        }

        #endregion

        #region IGoogleConnector members

        public string InvokeGoogle(string name, string request)
        {
            try
            {
                // This comparison ignores case and runs before the split, so "authenticate" needs
                // no prefix.
                if (String.Compare(name, "Authenticate", true) == 0)
                    return _Authenticate(request);

                // The token is read before the call so that a token renewed during the call can be
                // detected afterwards.
                var cachedToken = (string)null;
                if (_authMgr != null)
                    cachedToken = _authMgr.Credentials.RefreshToken;

                // With a count of 2, "Calendar.List.All" splits into "Calendar" and "List.All". A
                // name with no dot gives one part and leads to MissingMethodException.
                var names = name.Split(new [] {'.'}, 2, StringSplitOptions.RemoveEmptyEntries);
                if (names.Length == 2)
                {
                    var response = _InvokeMethod<string>(names[0], names[1], new object[] {request});
                    _AppendTokenToResponse(ref response, cachedToken);
                    return response;
                }
                else
                    throw new MissingMethodException();
            }
            catch (Exception e)
            {
                // Reflection wraps a thrown exception in TargetInvocationException, and
                // GetBaseException reports the innermost cause.
                if (e is TargetInvocationException)
                    return XmlUtil.ErrorResponse(name, e.GetBaseException(), request);
                return XmlUtil.ErrorResponse(name, e, request);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The token is appended only if it is not blank and differs, case-sensitively, from the
        /// cached one. For example, with a cached "abc" and a current "abd", "RefreshToken=abd;" is
        /// added.
        /// </summary>
        private bool _AppendTokenToResponse(ref string response, string cachedToken)
        {
            if (_authMgr != null && response != null && 
                !String.IsNullOrWhiteSpace(_authMgr.Credentials.RefreshToken) && 
                String.Compare(cachedToken, _authMgr.Credentials.RefreshToken, false) != 0)
            {
                response += ("RefreshToken=" + _authMgr.Credentials.RefreshToken + ";");
                return true;
            }
            return false;
        }

        private string _Authenticate(string credentials)
        {
            if (_authMgr == null)
                _authMgr = new AuthenticationManager(credentials);
            else
                _authMgr.UpdateCredentials(credentials);

            // A blank refresh token leaves reauth true, so the result is "OK" without a check. The
            // delegators are initialized even when the check fails.
            var reauth = true;
            if (!String.IsNullOrWhiteSpace(_authMgr.Credentials.RefreshToken))
                reauth = _authMgr.CheckRefreshToken(_authMgr.Credentials.RefreshToken);

            foreach (var delegator in _delegators.Values)
                delegator.Initialize(_authMgr);

            if (!reauth)
                return "FAIL";
            return "OK";
        }

        private TResult _InvokeMethod<TResult>(string prefix, string name, params object[] parameters)
        {
            GoogleDelegatorBase delegator;
            // An unknown prefix throws MissingMethodException, which InvokeGoogle turns into an
            // error response.
            if (_delegators.TryGetValue(prefix, out delegator))
                return delegator.InvokeMethod<TResult>(
                    name, BindingFlags.Instance | BindingFlags.Public, 
                    parameters);
            throw new MissingMethodException();
        }

        #endregion
    }
}

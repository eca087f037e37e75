/*
 * Base for service wrappers. Initialize stores the result of the subclass's Init, and InvokeMethod
 * refuses to run any method until that result was true.
 */
namespace GoogleConnect.Helper
{
    using System.Reflection;
    using Authentication;

    public abstract class GoogleDelegatorBase
    {
        protected bool initialized;

        #region Abstract Methods
        protected abstract bool Init(AuthenticationManager authMgr);
        #endregion

        #region Properties
        public bool IsInitialized
        {
            get { return initialized; }
        }
        #endregion

        #region Class Methods
        public void Initialize(AuthenticationManager authMgr)
        {
            initialized = Init(authMgr);
        }

        /// <summary>
        /// Looks up the method by name on the runtime type with the given binding flags, invokes it
        /// on this instance and casts its return value to TResult. A delegator that is not
        /// initialized throws GoogleDelegatorException instead.
        /// </summary>
        public TResult InvokeMethod<TResult>(string name, BindingFlags bindingAttr, params object[] parameters)
        {
            if (initialized)
            {
                var method = GetType().GetMethod(name, bindingAttr);
                return (TResult)method.Invoke(this, parameters);
            }
            throw new GoogleDelegatorException("Google delegator not properly initialized!");
        }
        #endregion
    }
}

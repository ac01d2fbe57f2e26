using System.Collections.Generic;
using System.Web;

namespace PRINELIN.Common.Cache
{
    public class WebCache: IWebCache
    {
        #region Application

        /// <summary>
        /// Get Application
        /// </summary>
        public object GetApplication(string key)
        {
            // Returns null when the key is absent; the caller must cast the value to its stored
            // type.
            return HttpContext.Current.Application[key];
        }
        
        /// <summary>
        /// Set Application
        /// </summary>
        public void SetApplication(string key, object obj)
        {
            // Set replaces any value already stored under the key.
            HttpContext.Current.Application.Set(key, obj);
        }

        /// <summary>
        /// Remove Application
        /// </summary>
        public void RemoveApplication(string key)
        {
            HttpContext.Current.Application.Remove(key);
        }

        #endregion // Application

        #region Session

        /// <summary>
        /// Get Session
        /// </summary>
        public object GetSession(string key)
        {
            // Throws when no session is active for the request, as in handlers without session
            // state.
            return HttpContext.Current.Session[key];
        }

        /// <summary>
        /// Set Session
        /// </summary>
        public void SetSession(string key, object obj)
        {
            // Session.Add replaces any value already stored under the key.
            HttpContext.Current.Session.Add(key, obj);
        }

        /// <summary>
        /// Remove Session
        /// </summary>
        public void RemoveSession(string key)
        {
            HttpContext.Current.Session.Remove(key);
        }
        
        #endregion // Session
    }
}
